/*
 * Plays scripted rounds of the game and checks what the player sees and what gets stored. Each
 * test starts a scene through the inherited Game or Host.Start call. The tests then advance time
 * with Wait and act through Click, Host.Do command strings, Host.Hit and Engine.Mouse. They assert
 * on GameControl's static fields, PlayerPrefs, label texts, panel alpha and object activity. The
 * private helpers fetch Santa, read a health bar, count a pool, take a thrown snowball, bring a
 * pooled enemy into play and kill Santa, and several tests chain them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    private static GameObject Player => Find("Player");
    /// <summary>
    /// Reads the x scale of the owner's HealthBar/HBContain child, which the tests treat as the
    /// fraction of health left: 62/70 after Santa drops to 62, and 0 once he is dead.
    /// </summary>
    private static float Bar(string owner) => Find(owner + "/HealthBar/HBContain").transform.localScale.x;
    private static int ActiveCount(List<GameObject> pool) => pool.Count(g => g.activeSelf);

    /// <summary>
    /// Waits 0.9 s so that Santa has thrown at least once, then takes the first active snowball in
    /// the pool; First throws InvalidOperationException if none is active by then.
    /// </summary>
    private static GameObject Thrown()
    {
        Wait(0.9f);
        return GameControl.SnowballsList.First(g => g.activeSelf);
    }

    private static GameObject Spawn(List<GameObject> pool, string body)
    {
        // Takes the first inactive root; First throws if every object in the pool is already in
        // play.
        var root = pool.First(g => !g.activeSelf);
        root.SetActive(true);
        // Lets 0.05 s pass after activation, so the enemy has been running before the caller hits
        // it.
        Wait(0.05f);
        // The body is a direct child found by name; for a missing name Find gives null and this
        // line throws NullReferenceException.
        return root.transform.Find(body).gameObject;
    }

    // Hover pods run into Santa until he dies.
    private static void Die()
    {
        // Uses at most five pods and stops as soon as health is no longer positive, so no pod is
        // spent on a Santa who is already dead.
        for (var i = 0; i < 5 && GameControl.PlayerHealth > 0f; i++) Host.Hit(Spawn(GameControl.EnemyHoverpodList, "HoverPod"), Player);
        Assert.True(Active("Panel - Fail Menu"));
    }

    [Fact]
    public void GameStartsFromTheStoredLevels()
    {
        // Stored upgrade levels are read at start: strength 2 gives 90 health, damage 3 gives 36
        // per snowball, and the stored top score fills the label.
        PlayerPrefs.SetInt("StrengthLevel", 2);
        PlayerPrefs.SetInt("DamageLevel", 3);
        PlayerPrefs.SetInt("TopScore", 7);
        Game();
        Assert.Equal(90f, GameControl.PlayerHealth);
        Assert.Equal(36f, GameControl.PlayerSnowballDamage);
        Assert.Equal("Top Score: 7", Text("GUITopScore"));
        Assert.False(Active("Player/PlayerSnowCanon"));
        Assert.False(Active("Panel - Fail Menu"));

        // PlayerPrefs keep their values across Game() calls within a test, so only the added
        // HasSnowCanon key differs on this second start.
        PlayerPrefs.SetString("HasSnowCanon", "y");
        Game();
        Assert.True(Active("Player/PlayerSnowCanon"));
    }

    [Fact]
    public void TutorialStopsTimeUntilDismissedThenStartsTheWavesOnce()
    {
        Game(tutorialDone: false);
        // With the tutorial not done, the first panel is up by 2.6 s and time is stopped; five
        // more seconds bring no second panel, since the next one only follows a dismissal.
        Wait(2.6f);
        Assert.True(Active("Panel - Tutorial 1"));
        Assert.Equal(0f, Time.timeScale);
        Wait(5f);
        Assert.False(Active("Panel - Tutorial 2"));

        // Dismissing restores normal time, and 4.1 s later the second panel shows with exactly one
        // jetpack elf in play.
        Click("DismissTutorial");
        Assert.Equal(1f, Time.timeScale);
        Wait(4.1f);
        Assert.True(Active("Panel - Tutorial 2"));
        Assert.Equal(1, ActiveCount(GameControl.EnemyJetpackList));
        for (var panel = 3; panel <= 4; panel++)
        {
            Click("DismissTutorial");
            Wait(4.1f);
            Assert.True(Active("Panel - Tutorial " + panel));
        }
        // By the fourth panel TutorialDone is stored and play has begun; the last dismissal leads
        // to wave 1 within 3.1 s.
        Assert.True(PlayerPrefs.HasKey("TutorialDone"));
        Assert.True(GameControl.GamePlaying);
        Click("DismissTutorial");
        Wait(3.1f);
        Assert.Equal("Wave 1", Text("WaveInfoLabel"));

        // A second start with tutorialDone false, while the key stored above remains, shows no
        // tutorial and leaves time running.
        Game(tutorialDone: false);
        Wait(6f);
        Assert.False(Active("Panel - Tutorial 1"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WavesRaiseTheLevelOnTheFirstAndEveryThirdWave()
    {
        Game();
        Assert.Equal("Get ready for snowballing!", Text("WaveInfoLabel"));
        // By 4 s wave 1 has begun, and the active jetpack elves equal MaxScore, which is at least
        // one.
        Wait(4f);
        Assert.Equal("Wave 1", Text("WaveInfoLabel"));
        Assert.True(GameControl.MaxScore >= 1);
        Assert.Equal(GameControl.MaxScore, ActiveCount(GameControl.EnemyJetpackList));

        var levels = new Dictionary<int, int>();
        // Samples every 0.25 s for at most 800 steps, 200 s in all, keeping the last level seen in
        // each wave; if wave 4 is never reached, the lookups below throw KeyNotFoundException.
        for (var i = 0; i < 800 && WaveMaker.Instance.CurrentWave < 5; i++)
        {
            Wait(0.25f);
            levels[WaveMaker.Instance.CurrentWave] = GameControl.level;
        }
        // Levels 1, 1, 2, 2 mean the level rises when wave 1 starts and again at wave 3, but not
        // at waves 2 and 4.
        Assert.Equal(new[] { 1, 1, 2, 2 }, new[] { levels[1], levels[2], levels[3], levels[4] });
    }

    [Fact]
    public void SantaFollowsAPressAndThrowsSnowballs()
    {
        Game(waves: false);
        Wait(2.1f);
        Assert.Equal(-10.37f, Player.transform.position.x, 2);
        // A press at (960, 540) on the 1280×720 screen moves Santa, within 0.5 s, to what the stub
        // camera's ScreenToWorldPoint gives at depth 59: (960/1280·2 − 1)·1.0264·59 ≈ 30.28 and
        // (540/720·2 − 1)·0.57735·59 ≈ 17.03.
        Host.Do("press Player 960 540");
        Wait(0.5f);
        Assert.Equal(30.28f, Player.transform.position.x, 1);
        Assert.Equal(17.03f, Player.transform.position.y, 1);
        // While the press is held, moving to (320, 180) gives the mirror point, x ≈ -30.28.
        Engine.Mouse(320f, 180f);
        Wait(0.5f);
        Assert.Equal(-30.28f, Player.transform.position.x, 1);
        // After release, a mouse move no longer pulls Santa.
        Host.Do("release Player");
        Engine.Mouse(0f, 0f);
        Wait(0.5f);
        Assert.Equal(-30.28f, Player.transform.position.x, 1);

        // Without the cannon, 4 s of play add 4 to 6 active snowballs.
        var before = ActiveCount(GameControl.SnowballsList);
        Wait(4f);
        Assert.InRange(ActiveCount(GameControl.SnowballsList) - before, 4, 6);
    }

    [Fact]
    public void TheCannonThrowsFasterAndHarder()
    {
        PlayerPrefs.SetString("HasSnowCanon", "y");
        Game(waves: false);
        var snowball = Thrown();
        // Velocities are compared through ToString, which rounds each part to two decimals, so
        // float error in the launch maths does not fail the test; the cannon launches at (22, 4.4)
        // against the plain throw's (18, 6).
        Assert.Equal(new Vector3(22f, 4.4f, 0f).ToString(), snowball.GetComponent<Rigidbody>().velocity.ToString());
        var before = ActiveCount(GameControl.SnowballsList);
        Wait(3f);
        // With the cannon, three seconds add 9 to 11 snowballs, against 4 to 6 in four seconds
        // without it.
        Assert.InRange(ActiveCount(GameControl.SnowballsList) - before, 9, 11);
    }

    [Fact]
    public void SnowballsLaunchAndAreRecycledOrCancelOut()
    {
        Game(waves: false);
        var snowball = Thrown();
        Assert.Equal(new Vector3(18f, 6f, 0f).ToString(), snowball.GetComponent<Rigidbody>().velocity.ToString());
        // The Host.Do form names both objects in one string, here with a second name that contains
        // a space; reaching the kill area deactivates the snowball so the pool can reuse it.
        Host.Do("hit Snowball(Clone) Kill Area");
        Assert.False(snowball.activeSelf);

        snowball = Thrown();
        var enemySnowball = GameControl.EnemySnowballsList[0];
        enemySnowball.SetActive(true);
        // Enemy snowballs launch as the mirror of Santa's throw, at (-18, 6), and the kill area
        // recycles them too.
        Assert.Equal(new Vector3(-18f, 6f, 0f).ToString(), enemySnowball.GetComponent<Rigidbody>().velocity.ToString());
        Host.Hit(enemySnowball, Find("Kill Area"));
        Assert.False(enemySnowball.activeSelf);
        enemySnowball.SetActive(true);
        // A snowball meeting an enemy snowball takes both out of play.
        Host.Hit(snowball, enemySnowball);
        Assert.False(snowball.activeSelf);
        Assert.False(enemySnowball.activeSelf);
    }

    [Fact]
    public void JetpackElvesTakeDamageDropRewardsShootAndHurtSanta()
    {
        Game(waves: false);
        // Level and multiplier are fixed, so the bar value below, 8/30 after one snowball, comes
        // from known settings.
        GameControl.level = 7;
        GameControl.levelMultiplierDynamic = 2.5f;
        WaveMaker.Instance.MakeJetpackElf();
        var elf = Find("JetpackElf");
        Host.Hit(elf, Thrown());
        Wait(0.05f);
        Assert.Equal(8f / 30f, Bar("JetpackElf"), 3);

        var snowball = Thrown();
        // By the second throw at least one enemy snowball has been fired.
        Assert.True(ActiveCount(GameControl.EnemySnowballsList) >= 1);
        Host.Hit(elf, snowball);
        // Killing the elf deactivates its pool root, the body's parent, and drops exactly one
        // reward, either a present or a candy.
        Assert.False(elf.transform.parent.gameObject.activeSelf);
        Assert.Equal(1, ActiveCount(GameControl.BasicPresentList) + ActiveCount(GameControl.ParaCandyList));

        // An elf left alone is still in play at 12.5 s and gone by 13.1 s.
        var timed = Spawn(GameControl.EnemyJetpackList, "JetpackElf");
        Wait(12.5f);
        Assert.True(timed.activeInHierarchy);
        Wait(0.6f);
        Assert.False(timed.activeInHierarchy);

        // An elf ramming Santa leaves him at 55, which is also logged, and removes the elf, so no
        // jetpack elf stays active.
        Host.Hit(Spawn(GameControl.EnemyJetpackList, "JetpackElf"), Player);
        Assert.Equal(55f, GameControl.PlayerHealth);
        Assert.Contains("player health: 55", Log);
        Assert.Equal(0, ActiveCount(GameControl.EnemyJetpackList));
    }

    [Fact]
    public void HoverboardsAndPodsScaleHealthAndPodsDropFour()
    {
        Game(waves: false);
        // At multiplier 2.5 one snowball leaves the hoverboard elf at 28/50 and the pod at
        // 218/240, and within 1.1 s at least one enemy snowball is in flight.
        GameControl.levelMultiplierDynamic = 2.5f;
        var board = Spawn(GameControl.EnemyHoverboardList, "HoverboardElf");
        Host.Hit(board, Thrown());
        var pod = Spawn(GameControl.EnemyHoverpodList, "HoverPod");
        Host.Hit(pod, Thrown());
        Wait(1.1f);
        Assert.Equal(28f / 50f, Bar("HoverboardElf"), 3);
        Assert.Equal(218f / 240f, Bar("HoverPod"), 3);
        Assert.True(ActiveCount(GameControl.EnemySnowballsList) >= 1);

        // A pod ramming Santa drops him to 30 and leaves play.
        Host.Hit(pod, Player);
        Assert.Equal(30f, GameControl.PlayerHealth);
        Assert.False(pod.activeInHierarchy);

        // At multiplier 0.1 a single snowball kills a fresh pod, which drops four rewards across
        // both pools.
        GameControl.levelMultiplierDynamic = 0.1f;
        pod = Spawn(GameControl.EnemyHoverpodList, "HoverPod");
        Host.Hit(pod, Thrown());
        Assert.False(pod.activeInHierarchy);
        Assert.Equal(4, ActiveCount(GameControl.BasicPresentList) + ActiveCount(GameControl.ParaCandyList));
    }

    [Fact]
    public void CollectingPresentsAndCandyCountsUnlessInvincible()
    {
        Game(waves: false);
        var present = GameControl.BasicPresentList[0];
        present.SetActive(true);
        var start = present.transform.position;
        Wait(0.5f);
        // A released present drifts down and to the left: both of its coordinates fall within 0.5
        // s.
        Assert.True(present.transform.position.x < start.x && present.transform.position.y < start.y);
        // Touching Santa collects the present, which sets the score and its label to 1 and returns
        // the present to the pool; candy below is collected the same way.
        Host.Hit(present, Player);
        Wait(0.05f);
        Assert.Equal(1f, GameControl.PresentsScore);
        Assert.Equal("1", Text("PresentsScoreLabel"));
        Assert.False(present.activeSelf);

        var candy = GameControl.ParaCandyList[0];
        candy.SetActive(true);
        Host.Hit(candy, Player);
        Assert.Equal(1f, GameControl.CandyScore);

        // While Santa is invincible, a touch collects nothing and the present stays active; the
        // kill area still removes it.
        GameControl.PlayerInvincible = true;
        present.SetActive(true);
        Host.Hit(present, Player);
        Assert.Equal(1f, GameControl.PresentsScore);
        Assert.True(present.activeSelf);
        Host.Hit(present, Find("Kill Area"));
        Assert.False(present.activeSelf);
    }

    [Fact]
    public void DeathCountsDownThenBanksTheRunAndUnlocks()
    {
        Game(waves: false);
        // The score is set before death, so that banking, the top score and the unlock are checked
        // against a known amount.
        GameControl.PresentsScore = 150;
        Die();
        Assert.Equal("Your Score: 150", Text("FailMenuCurrentScore"));
        // 1.1 s after death the fail menu is fully shown, the bar is empty, time is stopped and
        // the countdown reads 6, with nothing banked yet.
        Wait(1.1f);
        Assert.Equal(1f, Alpha("Panel - Fail Menu"));
        Assert.Equal(0f, Bar("Player"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("6", Text("FailCountdown"));
        Assert.Equal(0, PlayerPrefs.GetInt("BankPresents"));

        // By 7.6 s after death the 150 presents are banked and are the new top score.
        Wait(6.5f);
        Assert.Equal(150, PlayerPrefs.GetInt("BankPresents"));
        Assert.Equal(150, PlayerPrefs.GetInt("TopScore"));
        Assert.Equal("Congratulations! New Top Score!", GameControl.AdditionalInfo.text);
        // 5 s later the end panel is up; 150 unlocks Paris but not Egypt, and only the Paris
        // message key is stored.
        Wait(5f);
        Assert.True(Active("Panel - End Game"));
        Assert.Equal(1f, Alpha("Panel - End Game"));
        Assert.Equal("Top Score: 150", Text("TopScoreLabel"));
        Assert.Equal("You have unlocked Paris!", Text("InfoLabel"));
        Assert.True(PlayerPrefs.HasKey("UnlockParisMessage"));
        Assert.False(PlayerPrefs.HasKey("UnlockEgyptMessage"));
    }

    [Fact]
    public void ContinuingWithCandyCostsOneThenTwiceTheRetries()
    {
        Game(waves: false);
        Die();
        Wait(1.5f);
        // The first candy continue takes one candy from the bank, leaving 9.
        Click("ContinueCandy");
        Assert.Equal(9, PlayerPrefs.GetInt("BankCandy"));
        // Right after the continue, Santa is invincible: a pod hit leaves health at 70.
        // Invincibility lasts past 2.4 s more and ends by 3.4 s, with time running and the next
        // continue priced at 2.
        Host.Hit(Spawn(GameControl.EnemyHoverpodList, "HoverPod"), Player);
        Assert.Equal(70f, GameControl.PlayerHealth);
        Wait(2.4f);
        Assert.True(GameControl.PlayerInvincible);
        Wait(1f);
        Assert.False(GameControl.PlayerInvincible);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("2", Text("CandyCostLabel"));
        // The continued run goes on: 8 s later there is no end panel and nothing has been banked.
        Wait(8f);
        Assert.False(Active("Panel - End Game"));
        Assert.Equal(0, PlayerPrefs.GetInt("BankPresents"));

        // With 1 candy against a cost of 2, the continue is refused and the bank stays unchanged.
        PlayerPrefs.SetInt("BankCandy", 1);
        Die();
        Click("ContinueCandy");
        Assert.Equal(1, PlayerPrefs.GetInt("BankCandy"));
        Assert.Equal("You don't have enough Candy!", Text("InfoLabel"));
    }

    [Fact]
    public void AdvertsGiveAContinueUpToTheLimitAndDoublePoints()
    {
        Game(waves: false);
        // One round for each allowed advert continue: death, the button shown, the advert watched,
        // and Retries counting the views.
        for (var view = 1; view <= GameControl.WatchTrailerMax; view++)
        {
            Die();
            // The first video is still being fetched: the button waits hidden, then shows.
            Wait(0.05f);
            Assert.Equal(view == 1 ? 0f : 1f, Alpha("AdvertContinue"));
            Wait(UnityEngine.Advertisements.Advertisement.LoadSeconds);
            Assert.True(Active("AdvertContinue"));
            Assert.Equal(1f, Alpha("AdvertContinue"));
            Click("AdvertContinue");
            // Viewing ends between 2.9 and 3.1 s after the click.
            Wait(2.9f);
            Assert.True(GameControl.ViewingAdvert);
            Wait(0.2f);
            Assert.False(GameControl.ViewingAdvert);
            Assert.Equal(view, GameControl.Retries);
            Wait(3.5f);
        }
        // Once WatchTrailerMax continues are used, the next death offers no advert continue.
        Die();
        Wait(0.05f);
        Assert.False(Active("AdvertContinue"));

        // The score is set after this last death; 12 s later the run is banked with 10, and the
        // double-reward advert lifts the bank and the end-game count to 20 within 3.1 s, then
        // hides its button.
        GameControl.PresentsScore = 10;
        Wait(12f);
        Assert.Equal(10, PlayerPrefs.GetInt("BankPresents"));
        Click("AdvertDouble");
        Wait(3.1f);
        Assert.Equal(20, PlayerPrefs.GetInt("BankPresents"));
        Assert.Equal("20", Text("EndGamePresCollect"));
        Assert.Equal("x2 Reward", Text("AdditionalInfo"));
        Assert.False(Active("AdvertDouble"));
    }

    [Fact]
    public void PauseStopsTimeAndSoundUntilResumed()
    {
        Game();
        // Pausing stops time and mutes audio through AudioListener.volume, and resuming sets both
        // back to 1.
        Click("Pause");
        Assert.True(Active("Panel - Pause"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Click("Resume");
        Assert.False(Active("Panel - Pause"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void ReplayStartsAFreshRunThatBanksOnlyItsOwnCandy()
    {
        Game(waves: false);
        var candy = GameControl.ParaCandyList[0];
        candy.SetActive(true);
        // One candy collected before death brings the bank to 11 once the run ends.
        Host.Hit(candy, Player);
        Die();
        Wait(12f);
        Assert.Equal(11, PlayerPrefs.GetInt("BankCandy"));
        var first = GameControl.Instance;

        // Replay reloads the game scene, which brings a new GameControl instance.
        Click("ReplayGame");
        Wait(0.1f);
        Assert.NotSame(first, GameControl.Instance);
        Assert.Equal("game", Application.loadedLevelName);
        GameControl.GamePlaying = false;
        Die();
        Wait(12f);
        Assert.True(Active("Panel - End Game"));
        // The second run collected no candy, so the bank stays at 11 and the first run's candy is
        // not counted twice.
        Assert.Equal(11, PlayerPrefs.GetInt("BankCandy"));
    }

    [Fact]
    public void SceneryScrollsAndRecyclesTheChosenLevelsBlocks()
    {
        Game("paris");
        Assert.True(Active("Eiffel Tower"));
        Assert.False(Active("Lapland Aurora"));
        Assert.False(Active("Egypt Pyramids"));
        var lights = Find("Eiffel Tower/Eiffel Lights").transform;
        var turned = lights.rotation;

        // There are four blocks, all Paris terrain; in 1 s the leftmost moves 3 units left and the
        // tower lights turn.
        var blocks = GameObject.FindGameObjectsWithTag("sceneryBlock");
        Assert.Equal(4, blocks.Length);
        Assert.All(blocks, b => Assert.StartsWith("Paris Terrain", b.name));
        var x = blocks.Min(b => b.transform.position.x);
        Wait(1f);
        Assert.Equal(x - 3f, blocks.Min(b => b.transform.position.x), 1);
        Assert.NotEqual(turned.y, lights.rotation.y);

        ((SceneryMaker)Object.FindObjectsOfType(typeof(SceneryMaker))[0]).terrainSpeed = -300f;
        Wait(1f);
        blocks = GameObject.FindGameObjectsWithTag("sceneryBlock");
        Assert.Equal(4, blocks.Length);
        Assert.All(blocks, b => Assert.True(b.transform.position.x > -100f));
    }

    [Fact]
    public void AHitShakesTheCameraAndLowersSantasBar()
    {
        Game(waves: false);
        var camera = Find("Main Camera").transform;
        var enemySnowball = GameControl.EnemySnowballsList[0];
        enemySnowball.SetActive(true);
        // An enemy snowball hitting Santa takes him to 62 of 70 and is removed, and his bar then
        // reads 62/70.
        Host.Do("hit Player EnemySnowball(Clone)");
        Assert.Contains("player health: 62", Log);
        Assert.False(enemySnowball.activeSelf);
        Wait(0.05f);
        Assert.Equal(62f / 70f, Bar("Player"), 3);
        // The shake moves the camera off its rest point (0, 0, -59), and the shake intensity is
        // down to zero or below within 2 s.
        Assert.True((camera.position - new Vector3(0f, 0f, -59f)).magnitude > 0f);
        Wait(2f);
        Assert.True(CameraControl.shake_intensity <= 0f);
    }

    [Fact]
    public void DebugHealthBarTakesARandomWidthEveryThreeSeconds()
    {
        // Starts the separate healthbar scene and samples its status text at 0.05 s, then every 3
        // s.
        Host.Start("healthbar");
        var bar = Find("Bar");
        var status = Find("Status").GetComponent<GUIText>();
        var seen = new HashSet<string>();
        for (var i = 0; i < 4; i++)
        {
            Wait(i == 0 ? 0.05f : 3f);
            // The health value is the text after "health = "; it must lie in 1..99, and the bar
            // width must equal health/100.
            var health = float.Parse(status.text.Split("health = ")[1]);
            Assert.InRange(health, 1f, 99f);
            Assert.Equal("bar width = " + bar.transform.localScale.x + " - health = " + health, status.text);
            Assert.Equal(health / 100f, bar.transform.localScale.x);
            seen.Add(status.text);
        }
        // At least two different readings across the four samples show the width is chosen again.
        Assert.True(seen.Count > 1);
    }
}
