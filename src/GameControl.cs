/*
 * Runs one play session of the scene. Awake caches effect prefabs, UI panels and scene objects in
 * static fields, builds inactive pools that other scripts draw from, and derives player health and
 * snowball damage from saved upgrade levels. Start resets the static session flags and scores and
 * may begin the tutorial. Death shows the fail menu with a countdown that, unless ViewingAdvert or
 * CanEndGame holds it off, leads into the end-game win flow, which banks the score to PlayerPrefs
 * and shows the end menu. Other scripts reach this state through the statics, and Instance runs
 * the coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameControl : MonoBehaviour {
	/// <summary>
	/// Set in Awake. The static methods use it to start coroutines, so Awake must have run before
	/// any of them is called.
	/// </summary>
	public static GameControl Instance { get; private set; }

    public static GameObject CFXM_MagicPoof;
    public static GameObject CFXM_Hit_C_white;
    public static GameObject CFXM_SoftStar;
    public static GameObject CFXM_Firework;
    public static GameObject CFXM_Explosion;

    /// <summary>
    /// Base values that Awake and ContinuePlay combine with saved upgrade levels; each Incriment
    /// field is added once per level.
    /// </summary>
    public static float PlayerStartHealth = 50;
    public static float PlayerHealth = 50;
    public static float PlayerFullHealth = 50;
    public static float PlayerHealthIncriment = 20;
    public static float PlayerSnowballDamage = 15;
    public static float PlayerStartSnowballDamage = 15;
    public static float PlayerSnowballDamageIncriment = 7;
    public static int RetryCost = 1;
    public static int WatchTrailerMax = 3;
    public static GameObject FailMenu;
    public static UILabel FailCountdown;
    public static GameObject EndGameMenu;
    public static UILabel EndGamePresCollect;
    public static GameObject PauseMenu;
    public static GameObject InfoPanel;
    public static UILabel InfoLabel;
    public static UILabel AdditionalInfo;
    public static UILabel TopScoreLabel;
    public static UILabel FailMenuTopScore;
    public static UILabel FailMenuCurrentScore;
    public static UILabel GUITopScore;
    public static GameObject Tutorial1;
    public static GameObject Tutorial2;
    public static GameObject Tutorial3;
    public static GameObject Tutorial4;
    public static GameObject MainCam;
    public static GameObject DummyPlayer;
    public static AudioSource MainAudioSource;
    public static GameObject PlayerSnowCanon;
    public static GameObject DummySnowCanon;
    /// <summary>
    /// Awake resets these each time the scene loads, because static fields otherwise keep their
    /// values between loads.
    /// </summary>
    public static int level = 0;
    public static float levelMultiplier = 1.08f;
    public static float levelMultiplierDynamic = 1.08f;
    public static bool PlayerMovable = true;
    public static bool EndGameFlyAway = false;
    public static bool PlayerInvincible = false;
    public static bool GamePlaying = true;
    public static bool ViewingAdvert = false;
    public static bool CanEndGame = true;
    public static float MaxScore = 0.0f;
    public static int PlayerStars = 0;
    public static float ScorePercentage = 0f;
    public static int Retries = 0;
    public static int WatchTrailercount = 0;

    /// <summary>
    /// Other scripts change PresentsScore. Update compares it with oldPresentsScore and rewrites
    /// the label only when the two differ.
    /// </summary>
    public static float PresentsScore;
    private float oldPresentsScore;
    public static float CandyScore = 0;

    public UILabel PresentsScoreLabel;

    /// <summary>
    /// Each prefab and amount pair fills the matching static list in Awake. Users find an inactive
    /// entry and activate it, so the amount caps how many can be live at once.
    /// </summary>
    public GameObject Snowball;
    public int SnowballAmount = 20;
    public static List<GameObject> SnowballsList;

    public GameObject EnemySnowball;
    public int EnemySnowballAmount = 20;
    public static List<GameObject> EnemySnowballsList;

    public GameObject EnemyJetpack;
    public int EnemyJetpackAmount = 20;
    public static List<GameObject> EnemyJetpackList;

    public GameObject EnemyHoverboard;
    public int EnemyHoverboardAmount = 20;
    public static List<GameObject> EnemyHoverboardList;

    public GameObject EnemyHoverpod;
    public int EnemyHoverpodAmount = 5;
    public static List<GameObject> EnemyHoverpodList;

    public GameObject BasicPresent;
    public int BasicPresentAmount = 20;
    public static List<GameObject> BasicPresentList;

    public GameObject ParaCandy;
    public int ParaCandyAmount = 5;
    public static List<GameObject> ParaCandyList;

    /// <summary>
    /// GameObject.Find only finds active objects, so each panel is looked up first and deactivated
    /// afterwards.
    /// </summary>
    void Awake() {
        Screen.showCursor = false;
        SceneManager.setLastLevel("game");

		Instance = this;

        PlayerPrefs.SetInt("return_to_customise", 1);

        CFXM_MagicPoof = (GameObject)Resources.Load("CFXM_MagicPoof", typeof(GameObject));
        CFXM_Hit_C_white = (GameObject)Resources.Load("CFXM_Hit_C White", typeof(GameObject));
        CFXM_SoftStar = (GameObject)Resources.Load("CFXM_SoftStar", typeof(GameObject));
        CFXM_Firework = (GameObject)Resources.Load("CFXM_Firework", typeof(GameObject));
        CFXM_Explosion = (GameObject)Resources.Load("CFXM_Explosion", typeof(GameObject));

        MainAudioSource = gameObject.GetComponent<AudioSource>();
        FailMenu = GameObject.Find("Panel - Fail Menu");
        FailCountdown = GameObject.Find("FailCountdown").GetComponent<UILabel>();
        EndGameMenu = GameObject.Find("Panel - End Game");
        EndGamePresCollect = GameObject.Find("EndGamePresCollect").GetComponent<UILabel>();
        AdditionalInfo = GameObject.Find("AdditionalInfo").GetComponent<UILabel>();

        PauseMenu = GameObject.Find("Panel - Pause");
        InfoPanel = GameObject.Find("Panel - Info");
        InfoLabel = GameObject.Find("InfoLabel").GetComponent<UILabel>();
        TopScoreLabel = GameObject.Find("TopScoreLabel").GetComponent<UILabel>();
        FailMenuTopScore = GameObject.Find("FailMenuTopScore").GetComponent<UILabel>();
        FailMenuCurrentScore = GameObject.Find("FailMenuCurrentScore").GetComponent<UILabel>();

        GUITopScore = GameObject.Find("GUITopScore").GetComponent<UILabel>();

        Tutorial1 = GameObject.Find("Panel - Tutorial 1");
        Tutorial2 = GameObject.Find("Panel - Tutorial 2");
        Tutorial3 = GameObject.Find("Panel - Tutorial 3");
        Tutorial4 = GameObject.Find("Panel - Tutorial 4");

        Tutorial1.SetActive(false);
        Tutorial2.SetActive(false);
        Tutorial3.SetActive(false);
        Tutorial4.SetActive(false);

        FailMenu.SetActive(false);
        EndGameMenu.SetActive(false);
        PauseMenu.SetActive(false);

        PlayerSnowCanon = GameObject.Find("PlayerSnowCanon");
        DummySnowCanon = GameObject.Find("DummySnowCanon");

        // Both cannons start hidden and are shown again only when the HasSnowCanon key exists,
        // whatever its value.
        PlayerSnowCanon.SetActive(false);
        DummySnowCanon.SetActive(false);

        if (PlayerPrefs.HasKey("HasSnowCanon"))
        {
            PlayerSnowCanon.SetActive(true);
            DummySnowCanon.SetActive(true);
        }

        MainCam = GameObject.Find("Main Camera");
        DummyPlayer = GameObject.Find("DummyPlayer");
        DummyPlayer.SetActive(false);
        // Every pooled copy is created inactive, so it is free for the first user that scans the
        // list.
        SnowballsList = new List<GameObject>();
        for (int i = 0; i < SnowballAmount; i++)
        {
            GameObject go = (GameObject)Instantiate(Snowball);
            go.SetActive(false);
            SnowballsList.Add(go);
        }

        EnemySnowballsList = new List<GameObject>();
        for (int i = 0; i < EnemySnowballAmount; i++)
        {
            GameObject go = (GameObject)Instantiate(EnemySnowball);
            go.SetActive(false);
            EnemySnowballsList.Add(go);
        }
        EnemyJetpackList = new List<GameObject>();
        for (int i = 0; i < EnemyJetpackAmount; i++)
        {
            GameObject go = (GameObject)Instantiate(EnemyJetpack);
            go.SetActive(false);
            EnemyJetpackList.Add(go);
        }

        BasicPresentList = new List<GameObject>();
        for (int i = 0; i < BasicPresentAmount; i++)
        {
            GameObject go = (GameObject)Instantiate(BasicPresent);
            go.SetActive(false);
            BasicPresentList.Add(go);
        }
        EnemyHoverboardList = new List<GameObject>();
        for (int i = 0; i < EnemyHoverboardAmount; i++)
        {
            GameObject go = (GameObject)Instantiate(EnemyHoverboard);
            go.SetActive(false);
            EnemyHoverboardList.Add(go);
        }
        EnemyHoverpodList = new List<GameObject>();
        for (int i = 0; i < EnemyHoverpodAmount; i++)
        {
            GameObject go = (GameObject)Instantiate(EnemyHoverpod);
            go.SetActive(false);
            EnemyHoverpodList.Add(go);
        }

        ParaCandyList = new List<GameObject>();
        for (int i = 0; i < ParaCandyAmount; i++)
        {
            GameObject go = (GameObject)Instantiate(ParaCandy);
            go.SetActive(false);
            ParaCandyList.Add(go);
        }

        level = 0;
        levelMultiplier = 1.08f;
        levelMultiplierDynamic = 1.08f;
        // For example, StrengthLevel 2 gives 50 + 2 * 20 = 90 health, and DamageLevel 3 gives 15 +
        // 3 * 7 = 36 damage. Missing keys read as 0 and give the base values.
        PlayerHealth = PlayerStartHealth + PlayerPrefs.GetInt("StrengthLevel") * PlayerHealthIncriment;
        PlayerFullHealth = PlayerHealth;
        PlayerSnowballDamage = PlayerStartSnowballDamage + PlayerPrefs.GetInt("DamageLevel") * PlayerSnowballDamageIncriment;
        Debug.Log("Snowball damage = " + PlayerSnowballDamage);
    }

    /// <summary>
    /// Runs after every Awake. It restores normal time and audio and clears the flags and scores
    /// that a previous session may have left in the statics.
    /// </summary>
    void Start() {
        AudioListener.volume = 1;
        Time.timeScale = 1.0f;
        PlayerMovable = true;
        EndGameFlyAway = false;
        PlayerInvincible = false;
        GamePlaying = true;
        ViewingAdvert = false;
        CanEndGame = true;
        Retries = 0;
        RetryCost = 1;

        PresentsScore = 0f;
        CandyScore = 0f;
        MaxScore = 0f;
        WatchTrailercount = 0;

        GUITopScore.text = "Top Score: " + PlayerPrefs.GetInt("TopScore");

        // The tutorial keeps running until it saves TutorialDone at its end, so quitting midway
        // shows it again next time.
        if (!PlayerPrefs.HasKey("TutorialDone")) {
            Instance.StartCoroutine(Tutorial());
        }
    }

    void Update () {
        if (oldPresentsScore != PresentsScore) {
            UpdatePresentScore();
            oldPresentsScore = PresentsScore;
        }

        if (EndGameFlyAway) {
        }
    }

    /// <summary>
    /// Reaching the end of the waves goes straight into the win flow.
    /// </summary>
    public static void EndOfWaves() {
        StartEndGameWin();
    }

    void UpdatePresentScore() {
        PresentsScoreLabel.text = string.Empty + PresentsScore;
    }

    /// <summary>
    /// Freezes play behind the fail menu. Time scale falls from 1 to 0 over one real second while
    /// an eight-second countdown runs, and CountDown ends the game when it expires unless play is
    /// continued.
    /// </summary>
    public static void PlayerDied() {
        // Show menu
        GamePlaying = false;
        PlayerInvincible = true;
        FailMenu.SetActive(true);
        TweenAlpha.Begin(FailMenu, 1.0f, 1);
        GoogleAnalytics.Client.SendScreenHit("Died - carry on screen");
        FailMenuTopScore.text = "Top Score: " + PlayerPrefs.GetInt("TopScore");
        FailMenuCurrentScore.text = "Your Score: " + PresentsScore;

        Instance.StartCoroutine(ScaleTime(1.0f, 0.0f, 1f));
        Instance.StartCoroutine(CountDown(8.0f, 8f, FailCountdown));
        PlayerMovable = false;
    }

    /// <summary>
    /// Shows the dummy player after two scaled seconds, then slows time to zero over one real
    /// second. WaitForSeconds counts scaled time, so it stalls while timeScale is 0.
    /// </summary>
    public static IEnumerator FinishGameOver() {
        yield return new WaitForSeconds(2.0f);

        DummyPlayer.SetActive(true);
        yield return new WaitForSeconds(1.4f);
        Instance.StartCoroutine(ScaleTime(1.0f, 0.0f, 1f));
    }

    /// <summary>
    /// Serves both the wave end and an expired fail countdown. It restores time, fades the fail
    /// menu out, lifts the camera to a height of 23 over three seconds, and banks the run.
    /// </summary>
    public static void StartEndGameWin() {
        Debug.Log("End Game Menu");
        EndGameFlyAway = true;
        PlayerInvincible = true;
        PlayerMovable = false;

        Instance.StartCoroutine(ScaleTime(0.0f, 1.0f, 1f));
        TweenAlpha.Begin(FailMenu, 1.0f, 0);
        iTween.MoveTo(MainCam, iTween.Hash("position", new Vector3(MainCam.transform.position.x, 23.0f, MainCam.transform.position.z), "time", 3.0f, "easetype", "easeInOutQuad"));

        EndGamePresCollect.text = string.Empty + PresentsScore;
        // Scores are truncated to int before they are added to the saved banks, so 12.7 presents
        // bank as 12.
        PlayerPrefs.SetInt("BankPresents", PlayerPrefs.GetInt("BankPresents") + (int)PresentsScore);
        PlayerPrefs.SetInt("BankCandy", PlayerPrefs.GetInt("BankCandy") + (int)CandyScore);

        //Update toprscore
        if ((int)PresentsScore > PlayerPrefs.GetInt("TopScore")) {
            PlayerPrefs.SetInt("TopScore", (int)PresentsScore);
            AdditionalInfo.text = "Congratulations! New Top Score!";
        }
        TopScoreLabel.text = "Top Score: " + PlayerPrefs.GetInt("TopScore");


        Instance.StartCoroutine(FinishGameWin());
        GoogleAnalytics.Client.SendScreenHit("End Game Menu");
        GoogleAnalytics.Client.SendEventHit("Got to end of game", PresentsScore + " Presents out of " + MaxScore, string.Empty, -1);
    }

    /// <summary>
    /// Adds PresentsScore to BankPresents a second time, so together with the banking in
    /// StartEndGameWin the run is banked twice in total. The label shows the doubled figure. Candy
    /// is not doubled.
    /// </summary>
    public static void DoublePoints() {
        EndGamePresCollect.text = string.Empty + PresentsScore;
        PlayerPrefs.SetInt("BankPresents", PlayerPrefs.GetInt("BankPresents") + (int)PresentsScore);
        EndGamePresCollect.text = string.Empty + PresentsScore * 2;
        AdditionalInfo.text = "x2 Reward";
        GoogleAnalytics.Client.SendEventHit("Doubled Rewards", "Completed trailer and was rewarded double points", string.Empty, -1);
    }

    /// <summary>
    /// Brings a dead player back at full starting health from the saved strength level and ramps
    /// time from 0 to 1 over one real second.
    /// </summary>
    public static void ContinuePlay() {
        Retries++;
        PlayerHealth = PlayerStartHealth + PlayerPrefs.GetInt("StrengthLevel") * PlayerHealthIncriment;
        Instance.StartCoroutine(ScaleTime(0.0f, 1.0f, 1f));
        TweenAlpha.Begin(FailMenu, 1.0f, 0);
        PlayerController.ContinuePlaying();
        EndGameFlyAway = false;
        GamePlaying = true;

    }

    /// <summary>
    /// Shows the end menu about 3.4 scaled seconds after the win starts, then announces each unlock
    /// once. The UnlockParisMessage and UnlockEgyptMessage keys stop repeats, and places already
    /// marked unlocked are skipped.
    /// </summary>
    public static IEnumerator FinishGameWin() {
        yield return new WaitForSeconds(2.0f);

        DummyPlayer.SetActive(true);
        yield return new WaitForSeconds(1.4f);

        EndGameMenu.SetActive(true);
        TweenAlpha.Begin(EndGameMenu, 1.0f, 1);

        if (PlayerPrefs.GetInt("TopScore") >= TitleMenu.UnlockParisScore) {
            if (!PlayerPrefs.HasKey("UnlockParisMessage")) {
                if (PlayerPrefs.GetString("UnlockedParis") != "y") {
                    OpenInfoWindow("You have unlocked Paris!",false);
                    PlayerPrefs.SetInt("UnlockParisMessage",1);
                }
            }
        }

        if (PlayerPrefs.GetInt("TopScore") >= TitleMenu.UnlockEgyptScore) {
            if (!PlayerPrefs.HasKey("UnlockEgyptMessage")) {
                if (PlayerPrefs.GetString("UnlockedEgypt") != "y") {
                    OpenInfoWindow("You have unlocked Egypt!", false);
                    PlayerPrefs.SetInt("UnlockEgyptMessage", 1);
                }
            }
        }
    }

    /// <summary>
    /// Moves Time.timeScale linearly from start to end. It times itself with realtimeSinceStartup,
    /// so it still advances when the scale is 0, and the final assignment lands exactly on end. A
    /// time of 0 or less skips the loop and sets end at once.
    /// </summary>
    public static IEnumerator ScaleTime(float start, float end, float time) {

        float lastTime = Time.realtimeSinceStartup;
        float timer = 0.0f;

        while (timer < time) {
            Time.timeScale = Mathf.Lerp(start, end, (timer / time));
            timer += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            yield return null;
        }

        Time.timeScale = end;
    }

    /// <summary>
    /// The label shows floor(start - elapsed) because start equals time. For 8 it counts from 8 to
    /// 0, and the game ends after about 7 real seconds. Viewing an advert or clearing CanEndGame
    /// stops the count without ending the game.
    /// </summary>
    public static IEnumerator CountDown(float start, float time, UILabel countdownLabel) {

        float lastTime = Time.realtimeSinceStartup;
        float timer = 0.0f;
        float countdown = start;

        while (timer < time) {
            countdown = Mathf.Lerp(start, 0.0f, (timer / time));
            timer += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            countdownLabel.text = string.Empty + Mathf.FloorToInt(countdown);

            if (ViewingAdvert || !CanEndGame) {
                break;
            }

            if (Mathf.FloorToInt(countdown) == 0) {
                if (ViewingAdvert || !CanEndGame) {
                    break;
                }
                StartEndGameWin();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Sets the text and starts a new fade cycle. Each call made while another is running starts
    /// its own coroutine on the same panel.
    /// </summary>
    public static void OpenInfoWindow(string message, bool GetMoreCandy = false) {
        InfoLabel.text = message;
        Instance.StartCoroutine(ShowInfoPanel());
    }

    /// <summary>
    /// Fades the panel in over 0.5 seconds, then fades it out once floor(3 - elapsed) reaches 0,
    /// about two real seconds later.
    /// </summary>
    public static IEnumerator ShowInfoPanel() {
        TweenAlpha.Begin(InfoPanel, 0.5f, 1);

        float timeDelay = 3.0f;
        float lastTime = Time.realtimeSinceStartup;
        float timer = 0.0f;
        float countdown = timeDelay;

        while (timer < timeDelay) {
            countdown = Mathf.Lerp(timeDelay, 0.0f, (timer / timeDelay));
            timer += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            if (Mathf.FloorToInt(countdown) == 0) {
                TweenAlpha.Begin(InfoPanel, 0.5f, 0);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Each step shows a panel and sets timeScale to 0. The next WaitForSeconds counts scaled time,
    /// so the sequence only moves on once timeScale is raised again. After the fourth panel it sets
    /// GamePlaying, starts WaveMaker's SpawnJetpackElfs coroutine and saves TutorialDone.
    /// </summary>
    public static IEnumerator Tutorial() {
        GamePlaying = false;
        yield return new WaitForSeconds(2.5f);
        Tutorial1.SetActive(true);
        Time.timeScale = 0f;

        yield return new WaitForSeconds(4.0f);
        Tutorial2.SetActive(true);
        Time.timeScale = 0f;
        WaveMaker.Instance.MakeJetpackElf();

        yield return new WaitForSeconds(4.0f);
        Tutorial3.SetActive(true);
        Time.timeScale = 0f;

        yield return new WaitForSeconds(4.0f);
        Tutorial4.SetActive(true);
        Time.timeScale = 0f;

        GamePlaying = true;
        WaveMaker.Instance.StartCoroutine(WaveMaker.Instance.SpawnJetpackElfs());
        PlayerPrefs.SetString("TutorialDone", "y");
    }

    /// <summary>
    /// Plays on the single AudioSource cached in Awake. PlayOneShot lets overlapping clips mix
    /// instead of cutting each other off.
    /// </summary>
    public static void PlayAudio(AudioClip TheSound) {
        MainAudioSource.audio.PlayOneShot(TheSound);
    }
}
