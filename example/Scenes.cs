// The scenes, "menu", "game" and the debug scene "healthbar", built in code with the objects,
// components, tags and inspector values that the scripts look up. Art (models, clips, terrain) is
// left blank.
using Soomla.Store.Example;
using UnityEngine;

/// <summary>
/// Each builder only creates objects, wires inspector fields and sets tags. Engine runs a builder
/// with its building flag set, so AddComponent here wakes nothing; Awake and OnEnable come once the
/// whole scene exists, when every object a script looks up is already there.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Registration has to come before Engine.Boot, since Load takes the builder from the registry
    /// by name and an unregistered name throws KeyNotFoundException.
    /// </summary>
    public static void Register()
    {
        Engine.Register("menu", Menu);
        Engine.Register("game", Game);
        // The debug scene is two root objects: "Bar" with test_healthbar, whose status field is
        // set to the GUIText on "Status".
        Engine.Register("healthbar", () =>
            Obj("Bar").AddComponent<test_healthbar>().status = Obj("Status").AddComponent<GUIText>());
    }

    /// <summary>
    /// A null tag leaves the new object's default tag untouched.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// Makes one new object per component, named as the scripts search for it, so
    /// Add&lt;UILabel&gt;("InfoLabel", info) gives "Panel - Info/InfoLabel".
    /// </summary>
    private static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    // Panels start active, as the scripts find their objects in Awake; faded-in ones at alpha 0.
    private static GameObject Panel(string name, float alpha = 1f)
    {
        // A panel at alpha 0 is still active. TweenAlpha.Begin reuses this component, so the first
        // fade on the panel starts from the value set here.
        var panel = Obj(name);
        panel.AddComponent<TweenAlpha>().value = alpha;
        return panel;
    }

    private static void Menu()
    {
        var camera = Obj("Main Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0.1f, 0.8f, -8.15f);
        camera.AddComponent<Camera>();
        Add<ParticleSystem>("Snow Particles");

        var title = Panel("Panel - Title");
        var map = Panel("Panel - Map", 0f);
        var customise = Panel("Panel - Customise", 0f);
        var economy = Panel("Panel - Economy", 0f);
        var shop = Panel("Panel - Shop", 0f);
        var info = Panel("Panel - Info", 0f);

        var titleMenu = Add<TitleMenu>("TitleMenu");
        titleMenu.UITitleMenu = title;
        titleMenu.UICustomiseMenu = customise;
        titleMenu.UIEconomy = economy;
        titleMenu.UIShop = shop;
        var upgrades = Obj("Upgrades");
        upgrades.AddComponent<AudioSource>();
        upgrades.AddComponent<Upgrades>();
        Add<BuyItems>("Store");

        Add<UILabel>("InfoLabel", info);
        Add<ToggleShop>("InfoGetMoreCandyBtn", info);
        Add<DismissTutorialMenu>("DismissTutorialMenu", Panel("Panel - Menu Tutorial"));

        Add<UILabel>("MenuTopScore", title);
        // GotoMap is also the customise panel's way back.
        foreach (var panel in new[] { title, customise })
        {
            // Both copies are named GotoMap, so a host command picks one by path, e.g. "click
            // Panel - Customise/GotoMap".
            var gotoMap = Add<GotoMap>("GotoMap", panel);
            gotoMap.UITitleMenu = title;
            gotoMap.UIMapMenu = map;
            gotoMap.TheCamera = camera;
            gotoMap.UICustomiseMenu = customise;
            gotoMap.UIEconomy = economy;
        }

        Add<UILabel>("GUIPresentCount", economy);
        Add<UILabel>("GUICandyCount", economy);
        Add<ToggleShop>("ToggleShop", economy);

        var gotoTitle = Add<GotoTitle>("GotoTitle", map);
        gotoTitle.UITitleMenu = title;
        gotoTitle.UIMapMenu = map;
        gotoTitle.TheCamera = camera;
        gotoTitle.UIEconomy = economy;
        // Levels sit 400 apart along x (Lapland 0, Paris 400, Egypt 800). UICenterOnChild.CenterOn
        // moves the grid by the negated local position, so centring Paris puts GridLevels at x
        // -400.
        var grid = Add<UICenterOnChild>("GridLevels", map).gameObject;
        var places = new[] { "Lapland", "Paris", "Egypt" };
        for (var i = 0; i < places.Length; i++)
        {
            var place = Obj(places[i], grid);
            place.transform.localPosition = new Vector3(400f * i, 0f, 0f);
            var holder = place;
            // Lapland has no lock. Paris and Egypt each get a "Locked - " branch and an "Unlocked
            // - " branch that holds the goto button. The locked branch has the unlock message and
            // price buttons, with ability "UnlockParis" and labels such as "Unlock Paris Present
            // Price". Both branches start active.
            if (i > 0)
            {
                var locked = Obj("Locked - " + places[i], place);
                Add<UILabel>(places[i] + " Unlock Message", locked);
                UpgradeButtons("Unlock" + places[i], "Unlock " + places[i], locked);
                holder = Obj("Unlocked - " + places[i], place);
            }
            var go = Add<GotoCustomiseMenu>("Goto" + places[i], holder);
            go.UIMapMenu = map;
            go.UICustomiseMenu = customise;
            go.TheCamera = camera;
            // Gives "lapland", "paris" or "egypt".
            go.SelectedLevel = places[i].ToLowerInvariant();
        }

        // For Strength this makes "Strength Level", "Strength Next Level", "Strength Bar" and
        // "Strength Bar Next". It also makes the buttons "Strength Presents" and "Strength Candy",
        // labelled "Strength Upgrade Present Price" and "Strength Upgrade Candy Price".
        foreach (var ability in new[] { "Strength", "Damage" })
        {
            Add<UILabel>(ability + " Level", customise);
            Add<UILabel>(ability + " Next Level", customise);
            Add<UISlider>(ability + " Bar", customise);
            Add<UISlider>(ability + " Bar Next", customise);
            UpgradeButtons(ability, ability + " Upgrade", customise);
        }
        // The canon's ability string is "SnowCanon", while its price labels are "Snow Canon
        // Present Price" and "Snow Canon Candy Price".
        UpgradeButtons("SnowCanon", "Snow Canon", customise);
        Add<UILabel>("LabelSnowCanon", customise).text = "Snow Canon";
        Obj("PlayerSnowCanon");
        Add<GotoGame>("GotoGame", customise);

        var shopGrid = Add<UIGrid>("ShopGrid", shop).gameObject;
        Add<ShopFBLogin>("Facebook", shopGrid);
        foreach (var candies in new[] { "40", "100", "200", "400", "800" })
        {
            var button = Obj("Buy " + candies, shopGrid);
            Add<UILabel>("Label", button);
            button.AddComponent<BuyItemButton>().CandiesToBuy = candies;
        }
        // Runs after all children exist and places them 200 apart downwards: Facebook at y 0, "Buy
        // 40" at -200, and so on to "Buy 800" at -1000.
        shopGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Each ability gets two buttons, one paying in presents and one in candy. Both carry the same
    /// Ability string, and each has its own price label child.
    /// </summary>
    private static void UpgradeButtons(string ability, string priceLabel, GameObject parent)
    {
        var presents = Obj(ability + " Presents", parent);
        presents.AddComponent<UpgradeByPresents>().Ability = ability;
        Add<UILabel>(priceLabel + " Present Price", presents);
        var candy = Obj(ability + " Candy", parent);
        candy.AddComponent<UpgradeByCandy>().Ability = ability;
        Add<UILabel>(priceLabel + " Candy Price", candy);
    }

    /// <summary>
    /// Engine.Prefab takes the built object and its children out of the live scene. The template
    /// itself therefore never gets Awake, Start or Update; only copies made from it run.
    /// </summary>
    private static GameObject Prefab(string name, string tag = null, params System.Type[] components)
    {
        var go = Obj(name, null, tag);
        foreach (var type in components) Attach(go, type);
        return Engine.Prefab(go);
    }

    /// <summary>
    /// Turns a runtime Type into the same generic AddComponent call that Add makes, since Prefab
    /// receives its component types as an array.
    /// </summary>
    private static void Attach(GameObject go, System.Type type) =>
        typeof(GameObject).GetMethod(nameof(GameObject.AddComponent)).MakeGenericMethod(type).Invoke(go, null);

    /// <summary>
    /// Gives the owner a child "HealthBar" with an empty "HBContain" child under it.
    /// </summary>
    private static void HealthBar(GameObject owner) => Obj("HBContain", Add<HealthBar>("HealthBar", owner).gameObject);

    /// <summary>
    /// The prefab root is a bare rig. The tag, controller, collider, animator and health bar sit on
    /// the body child, so in each copy the tagged object is one level below the instantiated one.
    /// </summary>
    private static GameObject Enemy<T>(string root, string elf, string tag) where T : MonoBehaviour, new()
    {
        var rig = Obj(root);
        var body = Obj(elf, rig, tag);
        body.AddComponent<T>();
        body.AddComponent<Collider>();
        body.AddComponent<Animator>();
        HealthBar(body);
        return Engine.Prefab(rig);
    }

    private static void Game()
    {
        var control = Obj("GameControl");
        control.AddComponent<AudioSource>();
        var game = control.AddComponent<GameControl>();
        // Tags tell the missiles apart: player snowballs are "missile", enemy ones "EnemyMissile".
        game.Snowball = Prefab("Snowball", "missile", typeof(SnowballBehaviour), typeof(Rigidbody), typeof(Collider));
        game.EnemySnowball = Prefab("EnemySnowball", "EnemyMissile", typeof(EnemySnowballBehaviour), typeof(Rigidbody), typeof(Collider));
        game.EnemyJetpack = Enemy<JetpackElfController>("EnemyJetpack", "JetpackElf", "Enemy");
        game.EnemyHoverboard = Enemy<HoverboardElfController>("EnemyHoverboard", "HoverboardElf", "Enemy");
        // The hover pod's body is tagged "EnemyMassive", the two elves "Enemy".
        game.EnemyHoverpod = Enemy<HoverPodController>("EnemyHoverpod", "HoverPod", "EnemyMassive");
        game.BasicPresent = Prefab("Present", null, typeof(PresentPara), typeof(Collider));
        game.ParaCandy = Prefab("ParaCandy", null, typeof(ParaCandy), typeof(Collider));
        game.PresentsScoreLabel = Add<UILabel>("PresentsScoreLabel");
        game.PresentsScoreLabel.text = "0";

        var camera = Obj("Main Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0f, 0f, -59f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraControl>();

        var fail = Panel("Panel - Fail Menu", 0f);
        Add<UILabel>("FailCountdown", fail);
        Add<UILabel>("FailMenuTopScore", fail);
        Add<UILabel>("FailMenuCurrentScore", fail);
        // CandyCostLabel is a child of ContinueCandy, reached as "Panel - Fail
        // Menu/ContinueCandy/CandyCostLabel".
        Add<UILabel>("CandyCostLabel", Add<ContinueCandy>("ContinueCandy", fail).gameObject);
        // Only AdvertContinue sets AffectedByAdvertCount; AdvertDouble keeps that field's default.
        var advertContinue = Add<RunAdvert>("AdvertContinue", fail);
        advertContinue.RewardType = "continue";
        advertContinue.AffectedByAdvertCount = true;

        var end = Panel("Panel - End Game", 0f);
        Add<UILabel>("EndGamePresCollect", end);
        Add<UILabel>("AdditionalInfo", end);
        Add<UILabel>("TopScoreLabel", end);
        Add<RunAdvert>("AdvertDouble", end).RewardType = "double points";
        Add<ReplayGame>("ReplayGame", end);
        // The end-game and pause panels each hold an object named LoadMenu. Pick one with "Panel -
        // End Game/LoadMenu" or "Panel - Pause/LoadMenu".
        Add<LoadMenu>("LoadMenu", end);

        var pause = Panel("Panel - Pause");
        Add<Resume>("Resume", pause);
        Add<LoadMenu>("LoadMenu", pause);
        Add<UILabel>("InfoLabel", Panel("Panel - Info", 0f));
        // The four tutorial panels start at full alpha. Each has its own child named
        // DismissTutorial, reached as "Panel - Tutorial 3/DismissTutorial" and so on.
        for (var i = 1; i <= 4; i++) Add<DismissTutorial>("DismissTutorial", Panel("Panel - Tutorial " + i));
        Add<UILabel>("GUITopScore");
        Add<UILabel>("WaveInfoLabel");
        Add<Pause>("Pause");

        // The player carries the "PlayerKillArea" tag and a collider, so a hit command can pair it
        // with another object.
        var player = Obj("Player", null, "PlayerKillArea");
        player.transform.position = new Vector3(-20f, 0.31f, 0f);
        player.AddComponent<PlayerController>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Collider>();
        HealthBar(player);
        Obj("PlayerSnowCanon", player);
        Obj("DummySnowCanon", Obj("DummyPlayer"));

        Add<WaveMaker>("WaveMaker");
        var scenery = Add<SceneryMaker>("SceneryMaker");
        scenery.LaplandTerrain1 = Prefab("Lapland Terrain 1");
        scenery.LaplandTerrain2 = Prefab("Lapland Terrain 2");
        scenery.ParisTerrain1 = Prefab("Paris Terrain 1");
        scenery.ParisTerrain2 = Prefab("Paris Terrain 2");
        scenery.EgyptTerrain1 = Prefab("Egypt Terrain 1");
        scenery.EgyptTerrain2 = Prefab("Egypt Terrain 2");
        var landmarks = Add<LandmarkControl>("LandmarkControl");
        // The landmarks are live scene objects, not prefabs. The Eiffel Lights script sits on a
        // child of Eiffel Tower.
        landmarks.LaplandAurora = Obj("Lapland Aurora");
        landmarks.EiffelTower = Obj("Eiffel Tower");
        Add<rotateEffielLights>("Eiffel Lights", landmarks.EiffelTower);
        landmarks.EgyptPyramids = Obj("Egypt Pyramids");
        // Kill Area has only a tag and a collider, with no script of its own.
        Obj("Kill Area", null, "killArea").AddComponent<Collider>();
    }
}
