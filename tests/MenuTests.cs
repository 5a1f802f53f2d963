/*
 * Tests of the menu scene. Each test starts from empty PlayerPrefs through the Play base class,
 * optionally seeds prefs before Menu() so the start reads them, then drives the scene by clicking
 * named objects and advancing simulated time. It checks label text, slider values, tween alphas,
 * active flags and the saved prefs. TitleMenu.ShopIsOpen and StoreInventory.MarketPays are statics
 * that carry over between calls within a test, and Play resets only the first of them.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void FirstStartShowsTheBanksAndTheTutorialOnce()
    {
        // With nothing saved, the banks start at 0 presents and 10 candy.
        Menu();
        Assert.Equal("0", Text("GUIPresentCount"));
        Assert.Equal("10", Text("GUICandyCount"));
        Assert.Equal("Top Score: 0", Text("MenuTopScore"));
        Assert.True(Active("Panel - Menu Tutorial"));

        // Dismissing the tutorial stores the MenuTutorial key, so a later start of the menu skips
        // the panel.
        Click("DismissTutorialMenu");
        Assert.False(Active("Panel - Menu Tutorial"));
        Assert.True(PlayerPrefs.HasKey("MenuTutorial"));

        Menu();
        Assert.False(Active("Panel - Menu Tutorial"));
    }

    [Fact]
    public void NavigationPansTheCameraAndSwapsThePanels()
    {
        Menu();
        var camera = Find("Main Camera").transform;
        Click("GotoMap");
        // After 3 seconds the pan is still under way and the title panel is still shown. At 4.2
        // seconds in total the camera has reached the map height and the title is gone.
        Wait(3f);
        Assert.True(Active("Panel - Title"));
        Wait(1.2f);
        Assert.Equal(-1.35f, camera.position.y, 2);
        Assert.False(Active("Panel - Title"));
        Assert.Equal(1f, Alpha("Panel - Map"));
        Assert.Equal(1f, Alpha("Panel - Economy"));

        Click("GotoTitle");
        Wait(4.2f);
        Assert.Equal(0.8f, camera.position.y, 2);
        Assert.True(Active("Panel - Title"));
        Assert.Equal(0f, Alpha("Panel - Map"));

        // Tilt moves the camera away from its rest point: from the title's y of 0.8, input (1, -1)
        // ends at x 0.4 and y 0.5 after a second. It is reset to 0 0 so later pans start from the
        // rest point.
        Host.Do("tilt 1 -1");
        Wait(1f);
        Assert.Equal(0.4f, camera.position.x, 2);
        Assert.Equal(0.5f, camera.position.y, 2);
        Host.Do("tilt 0 0");

        Click("GotoMap");
        Wait(4.2f);
        // Choosing a destination saves its lowercase name as the level and pans further down to
        // the customise panel.
        Click("GotoLapland");
        Wait(4.2f);
        Assert.Equal(-4.28f, camera.position.y, 2);
        Assert.Equal("lapland", PlayerPrefs.GetString("level"));
        Assert.False(Active("Panel - Map"));
        Assert.Equal(1f, Alpha("Panel - Customise"));

        Click("GotoMap");
        Wait(3.2f);
        Assert.Equal(-1.35f, camera.position.y, 2);
        Assert.Equal(0f, Alpha("Panel - Customise"));
        Assert.True(Active("Panel - Map"));
    }

    [Fact]
    public void UpgradePanelShowsLevelsBarsAndPrices()
    {
        // Prefs set before Menu() are read at start-up. Damage level 10 is the maximum, so its row
        // shows Maxed Out! and hides both buy buttons.
        PlayerPrefs.SetInt("StrengthLevel", 5);
        PlayerPrefs.SetInt("DamageLevel", 10);
        Menu();
        Assert.Equal("Level 5", Text("Strength Level"));
        Assert.Equal("To Level 6:", Text("Strength Next Level"));
        Assert.Equal(0.524f, Slider("Strength Bar"), 3);
        Assert.Equal(0.623f, Slider("Strength Bar Next"), 3);
        Assert.Equal("370", Text("Strength Upgrade Present Price"));
        Assert.Equal("18", Text("Strength Upgrade Candy Price"));
        Assert.Equal("1500", Text("Snow Canon Present Price"));
        Assert.Equal("99", Text("Snow Canon Candy Price"));
        Assert.Equal("400", Text("Unlock Paris Present Price"));
        Assert.Equal("55", Text("Unlock Paris Candy Price"));
        Assert.Equal("800", Text("Unlock Egypt Present Price"));
        Assert.Equal("98", Text("Unlock Egypt Candy Price"));

        Assert.Equal("Maxed Out!", Text("Damage Next Level"));
        Assert.False(Active("Damage Presents"));
        Assert.False(Active("Damage Candy"));
        Assert.Equal(1f, Slider("Damage Bar"));
    }

    [Fact]
    public void FirstAndNextToLastLevelsHaveFixedBarsAndTheLastPurchaseHidesTheButtons()
    {
        PlayerPrefs.SetInt("StrengthLevel", 9);
        PlayerPrefs.SetInt("BankPresents", 1000);
        Menu();
        // Damage is unset, so it counts as level 1. At that level the bar is a fixed 0.1 and an
        // upgrade costs 40 presents or 2 candy.
        Assert.Equal(0.1f, Slider("Damage Bar"));
        Assert.Equal("40", Text("Damage Upgrade Present Price"));
        Assert.Equal("2", Text("Damage Upgrade Candy Price"));
        // At level 9 the next-level bar is already full.
        Assert.Equal(1f, Slider("Strength Bar Next"));
        Assert.Equal(0.907f, Slider("Strength Bar"), 3);

        // 1000 presents covers the level 9 price, and reaching level 10 hides the buy buttons at
        // once without a restart.
        Click("Strength Presents");
        Assert.Equal(10, PlayerPrefs.GetInt("StrengthLevel"));
        Assert.Equal("Maxed Out!", Text("Strength Next Level"));
        Assert.False(Active("Strength Presents"));
        Assert.False(Active("Strength Candy"));
    }

    [Fact]
    public void BuyingUpgradesChargesTheBankOrSaysItIsShort()
    {
        PlayerPrefs.SetInt("BankPresents", 100);
        PlayerPrefs.SetInt("BankCandy", 3);
        Menu();

        // Level 1 costs 40 presents, so 100 becomes 60. The label and the price for level 2 (110
        // presents, 6 candy) update immediately.
        Click("Strength Presents");
        Assert.Equal(60, PlayerPrefs.GetInt("BankPresents"));
        Assert.Equal("60", Text("GUIPresentCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("StrengthLevel"));
        Assert.Equal("110", Text("Strength Upgrade Present Price"));
        Assert.Equal("6", Text("Strength Upgrade Candy Price"));

        // A damage upgrade at level 1 costs 2 candy, so 3 becomes 1.
        Click("Damage Candy");
        Assert.Equal(1, PlayerPrefs.GetInt("BankCandy"));
        Assert.Equal(2, PlayerPrefs.GetInt("DamageLevel"));

        // With 60 presents the 110 price is refused. Nothing is charged, and the present message
        // offers no candy button.
        Click("Strength Presents");
        Assert.Equal(60, PlayerPrefs.GetInt("BankPresents"));
        Assert.Equal(2, PlayerPrefs.GetInt("StrengthLevel"));
        Assert.Equal("You don't have enough presents for that upgrade!", Text("InfoLabel"));
        Assert.False(Active("InfoGetMoreCandyBtn"));
        // The info panel fades in within a second and is gone again 3.5 seconds later.
        Wait(1f);
        Assert.Equal(1f, Alpha("Panel - Info"));
        Wait(3.5f);
        Assert.Equal(0f, Alpha("Panel - Info"));

        // With only 1 candy left the 6 candy price is refused. Only the candy message shows the
        // button that leads to the shop.
        Click("Damage Candy");
        Assert.Equal(1, PlayerPrefs.GetInt("BankCandy"));
        Assert.Equal("Not enough Candy! Get More?", Text("InfoLabel"));
        Assert.True(Active("InfoGetMoreCandyBtn"));
    }

    [Fact]
    public void BuyingTheCannonShowsItAndHidesItsPrices()
    {
        // The cannon costs 1500 presents, so 1600 leaves 100. Buying it stores y, blanks its label
        // and shows it on the player.
        PlayerPrefs.SetInt("BankPresents", 1600);
        Menu();
        Assert.False(Active("PlayerSnowCanon"));
        Assert.NotEqual("", Text("LabelSnowCanon"));
        Click("SnowCanon Presents");
        Assert.Equal(100, PlayerPrefs.GetInt("BankPresents"));
        Assert.Equal("y", PlayerPrefs.GetString("HasSnowCanon"));
        Assert.False(Active("SnowCanon Presents"));
        Assert.False(Active("SnowCanon Candy"));
        Assert.Equal("", Text("LabelSnowCanon"));
        Assert.True(Active("PlayerSnowCanon"));
    }

    [Fact]
    public void DestinationsUnlockByPurchaseOrTopScore()
    {
        Menu();
        Assert.True(Active("Locked - Paris"));
        Assert.False(Active("GridLevels/Paris/Unlocked - Paris"));
        Assert.Equal("Collect 100 Presents in 1 round to unlock Paris. Or:", Text("Paris Unlock Message"));

        // Candy is set after the menu has started. The click still reads it, and Paris costs 55
        // candy, so 60 becomes 5.
        PlayerPrefs.SetInt("BankCandy", 60);
        Click("UnlockParis Candy");
        Assert.Equal(5, PlayerPrefs.GetInt("BankCandy"));
        Assert.Equal("y", PlayerPrefs.GetString("UnlockedParis"));
        Assert.Equal("paris", PlayerPrefs.GetString("level"));
        Assert.False(Active("Locked - Paris"));
        Assert.True(Active("Unlocked - Paris"));
        Assert.Equal("You unlocked Paris!", Text("InfoLabel"));
        // An unlock also selects the new level and centres the level grid on it. The grid's local
        // x ends at -400.
        Assert.Equal(Find("Paris"), Find("GridLevels").GetComponent<UICenterOnChild>().centeredObject);
        Assert.Equal(-400f, Find("GridLevels").transform.localPosition.x);
        Assert.True(Active("Locked - Egypt"));

        // The bank holds no presents, so Egypt stays locked.
        Click("UnlockEgypt Presents");
        Assert.True(Active("Locked - Egypt"));
        Assert.Equal("You don't have enough presents to unlock Egypt!", Text("InfoLabel"));

        PlayerPrefs.DeleteAll();
        // A top score of 200 unlocks both Paris and Egypt at start-up. No UnlockedEgypt key is
        // written, so the unlock is worked out from the score each time.
        PlayerPrefs.SetInt("TopScore", 200);
        Menu();
        Assert.True(Active("Unlocked - Paris"));
        Assert.True(Active("Unlocked - Egypt"));
        Assert.False(PlayerPrefs.HasKey("UnlockedEgypt"));
    }

    [Fact]
    public void ShopOpensAndClosesAlsoFromTheInfoWindow()
    {
        Menu();
        Click("ToggleShop");
        Wait(1.1f);
        // ShopIsOpen is static and outlives the scene. Play's constructor resets it for each test.
        Assert.True(TitleMenu.ShopIsOpen);
        Assert.Equal(1f, Alpha("Panel - Shop"));
        Click("ToggleShop");
        Wait(1.1f);
        Assert.Equal(0f, Alpha("Panel - Shop"));

        // With 0 candy the upgrade is refused, and its info window's button opens the shop.
        PlayerPrefs.SetInt("BankCandy", 0);
        Click("Strength Candy");
        Click("InfoGetMoreCandyBtn");
        Wait(1.1f);
        Assert.Equal(1f, Alpha("Panel - Shop"));
    }

    [Fact]
    public void CandyPacksAreAddedOnlyWhenTheMarketIsPaid()
    {
        Menu();
        Click("ToggleShop");
        // The market does not pay by default, so the purchase fails. The bank keeps its 10 candy
        // and the shop stays open.
        Click("Buy 40");
        Wait(0.1f);
        Assert.Equal("There was a problem with your purchase.", Text("InfoLabel"));
        Assert.Equal(10, PlayerPrefs.GetInt("BankCandy"));
        Assert.True(TitleMenu.ShopIsOpen);

        // MarketPays stays true for the rest of the test. A paid pack adds its candy, closes the
        // shop and logs an analytics transaction.
        StoreInventory.MarketPays = true;
        Click("Buy 100");
        Wait(0.1f);
        Assert.Equal(110, PlayerPrefs.GetInt("BankCandy"));
        Assert.Equal("110", Text("GUICandyCount"));
        Assert.Equal("You bought 100 Candies!", Text("InfoLabel"));
        Assert.False(TitleMenu.ShopIsOpen);
        Assert.Contains("analytics transaction: 100candies", Log);
    }

    [Fact]
    public void PackPricesComeFromTheStoreAndAreCached()
    {
        Menu();
        // The store's localized prices replace the labels and are saved per pack under keys such
        // as 800candiesPrice.
        Assert.Equal("$0.99", Text("Buy 40/Label"));
        Assert.Equal("$9.99", PlayerPrefs.GetString("800candiesPrice"));

        PlayerPrefs.SetString("40candyPrice", "cached");
        // On a restart the label first shows the cached pref. Within 0.1 seconds it is replaced by
        // the store price.
        Host.Start();
        Assert.Equal("cached", Text("Buy 40/Label"));
        Wait(0.1f);
        Assert.Equal("$0.99", Text("Buy 40/Label"));
    }

    [Fact]
    public void FacebookPanelHidesOnceLoggedInAndTheGridClosesUp()
    {
        Menu();
        Assert.True(Active("ShopGrid/Facebook"));
        Assert.Equal(-200f, Find("Buy 40").transform.localPosition.y);

        // The login flag is set while the menu is running. Within 0.1 seconds the Facebook entry
        // hides and the pack grid moves Buy 40 up from -200 to 0.
        PlayerPrefs.SetInt("FBloginBefore", 1);
        Wait(0.1f);
        Assert.False(Active("ShopGrid/Facebook"));
        Assert.Equal(0f, Find("Buy 40").transform.localPosition.y);
    }

    [Fact]
    public void GotoGameLoadsTheGameAndLoadMenuReturnsToCustomise()
    {
        PlayerPrefs.SetString("level", "lapland");
        Menu();
        Click("GotoGame");
        Wait(0.1f);
        Assert.Equal("game", Application.loadedLevelName);
        Assert.NotNull(Find("GameControl"));

        // LoadMenu is reached through the pause screen. After leaving, time scale must be back at
        // 1, so pausing does not leave the menu stopped.
        Click("Pause");
        Click("LoadMenu");
        Wait(1.1f);
        Assert.Equal("menu", Application.loadedLevelName);
        // The positions are compared as strings, so they only need to match to the rounding of
        // Vector3.ToString. Returning from a game puts the camera at the customise view with the
        // title panel hidden.
        Assert.Equal(new Vector3(0.1f, -4.28f, -8.15f).ToString(), Find("Main Camera").transform.position.ToString());
        Assert.Equal(0f, Alpha("Panel - Title"));
        Assert.Equal(1f, Alpha("Panel - Customise"));
        Assert.Equal(1f, Time.timeScale);
    }
}
