// The shop: coin rewards, geo and campaign purchases, power-ups, the geo panel's length
// and the ship's camera limit, on the game's catalogue (GameTests.Catalogue with its geo campaign:
// Level_1_3 at the Coliseum, Level_2_3 in Europe) and scenes loaded through the SceneManager.
using System.Collections.Generic;
using System.Reflection;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.MonoBehaviours;
using Pirates.Achievements.Extension;
using Pirates.Controll;
using Pirates.Tool;
using UnityEngine;
using Xunit;

public class ShopTests : PlayerTest
{
    /// <summary>
    /// Names of the bus messages heard through Listen, in arrival order; asserts compare the whole
    /// list, so it is cleared between the phases of a test.
    /// </summary>
    readonly List<string> heard = new List<string>();
    /// <summary>
    /// Both properties look up the shared instance on every access rather than caching it.
    /// </summary>
    static CoinManager Coins { get { return GameToolsFactory.GetCoinManager(); } }
    static aLevelMemory Levels { get { return GameToolsFactory.Instanse.LevelScoreManager; } }

    public ShopTests()
    {
        // Drops listeners left on the message bus by an earlier test, since the player and the bus
        // are shared.
        Manager.ClearListeners();
        GameTests.Catalogue(true);
        // A Kraken power-up at 15 coins whose purchase sends Click_BonusShoot_Craken; the power-up
        // test depends on this price.
        GameLevelsManager.GetSceneController().shopItems.Add(new Item { nameType = TypeItem.Kraken, price = 15, commandExecute = Name.Click_BonusShoot_Craken });
        GameObject achievement = Player.Prefab("Achievement");
        achievement.AddComponent<AchievementManager>();
        achievement.AddComponent<GeolocationAchievement>();
        // Registered as the Achievement resource, the prefab carries both the achievement and the
        // geolocation achievement components.
        Player.RegisterResource("Achievement", achievement);
        Player.RegisterScene(1, "MainScreen_new", GameTests.MainGui);
        // Scene 2 builds the main GUI plus a ScoreManager, which the coin and power-up tests need
        // inside a level.
        Player.RegisterScene(2, "Level_1_1", () => { GameTests.MainGui(); new GameObject("ScoreManager").AddComponent<ScoreManager>(); });
        // Clears stored level scores so open states left by earlier tests don't carry over.
        Levels.ClearAllScore();
        Load("MainScreen_new");
    }

    static void Load(string scene)
    {
        SceneManager.Instance.LoadLevel(scene);
        // Two frames let the loaded scene's objects start before the test goes on.
        Player.Step(2);
    }

    static void Wallet(int coins)
    {
        // Spends the whole balance first so the wallet holds exactly the given amount; for
        // example, Wallet(40) from 100 spends 100, then adds 40.
        Coins.CostCoins(Coins.GetCountCoins());
        Coins.AddCoins(coins);
    }

    void Listen(Name name)
    {
        // The handler is registered under ConvertToString but records ToString, so heard holds
        // plain names such as Shop_NotEnoughCoins.
        Manager.MessageRegister(this, name.ConvertToString(), () => heard.Add(name.ToString()));
    }

    static GeolocationAchievementNm Geo { get { return GeolocationAchievementNm.Instance; } }

    [Fact]
    public void ADestroyedBlocksCoinsReachTheWalletAndTheCoinsBar()
    {
        Load("Level_1_1");
        GameObject gui = GameTests.GuiRoot("HUD");
        AccessTextScript label = GameTests.Label(gui, "Coins");
        gui.SetActive(true);
        gui.AddComponent<CoinsBar>().text = label;
        Vector3 at = new Vector3(6, 0.5f, 20);
        // A block worth 7 coins sits at the point where the ball will be spawned.
        GameTests.Deadly("Block", at, 10, false).coinsReward = 7;
        // Two frames let the block and the bar start before the balance is read.
        Player.Step(2);
        int before = Coins.GetCountCoins();

        // The ball starts at the block's position, so the hit falls within the second that Run(1)
        // simulates.
        GameTests.Ball(at, new Vector3(0, 0, 80), 1);
        Run(1);
        Assert.Equal(before + 7, Coins.GetCountCoins());
        // The bar must show the same total as text: 107 if the wallet held 100.
        Assert.Equal((before + 7).ToString(), label.text);
    }

    /// A geo location's button as the geo screen holds it, set up by its SelectGeolocation action.
    static GameObject LocationButton(GameObject gui, TypeCampaign place, out ObvobexGuiOnRelease click)
    {
        var button = new GameObject("Location_" + place);
        button.transform.parent = gui.transform;
        AccessPanelScript plane = button.AddComponent<AccessPanelScript>();
        plane.material = new Material(Shader.Find("GUI"));
        plane.addCollider = true;
        // Each of these parts gets a MeshRenderer because Shown reads its renderer's enabled flag.
        foreach (string part in new[] { "Button_Buy", "Lock", "X_Red_Small", "TextScore_3" })
        {
            var child = new GameObject(part);
            child.transform.parent = button.transform;
            child.AddComponent<MeshRenderer>();
        }
        GameTests.Label(button, "TextScore_1");
        GameTests.Label(button, "TextScore_2");
        // The SelectGeolocation action carries the place and the Click_Campaign_GEO event; the
        // button's OnEvent runs it, which is how the test clicks a location.
        var select = ScriptableObject.CreateInstance<ObvobexGuiAction_SelectGeolocation>();
        select.typeCampaign = place;
        select.typeClickEvent = Name.Click_Campaign_GEO;
        click = button.AddComponent<ObvobexGuiOnRelease>();
        click.actions = new List<Obvobex.AGUI.Action.ObvobexGUIActionBase> { select };
        return button;
    }

    static bool Shown(GameObject button, string part)
    {
        // Only the four parts created with a MeshRenderer may be passed here, since the lookup and
        // the renderer are used unchecked.
        return button.transform.FindChild(part).renderer.enabled;
    }

    [Fact]
    public void ALockedGeoLocationBoughtWithCoinsOpensItsLevelsAndItsButtonOrSaysTooFewCoins()
    {
        GameObject gui = GameTests.GuiRoot("GeoScreen");
        GameObject coliseum = LocationButton(gui, TypeCampaign.Coliseum, out ObvobexGuiOnRelease buyColiseum);
        GameObject europe = LocationButton(gui, TypeCampaign.Europe, out ObvobexGuiOnRelease buyEurope);
        gui.SetActive(true);
        // Only Coliseum gets a price, 25; Europe has no entry here.
        GameLevelsManager.GetSceneController().UnlockLevelPrice.Add(new UnlockLevelItem { unlock = TypeCampaign.Coliseum, price = 25 });
        Player.Step(1);
        // 40 coins: Coliseum at 25 leaves 15, and 15 is below Europe's 30.
        Wallet(40);
        Listen(Name.Shop_NotEnoughCoins);

        buyColiseum.OnEvent(); // the locked place's button asks to buy it
        Player.Step(1);
        Assert.Equal(15, Coins.GetCountCoins());
        // One purchase opens both the campaign's level Level_1_3 and the location itself, and
        // hides the buy button and the lock.
        Assert.True(Levels.GetLevelInfo("Level_1_3").IsOpen && Geo.IsOpenLocation(TypeCampaign.Coliseum));
        Assert.False(Shown(coliseum, "Button_Buy") || Shown(coliseum, "Lock"));
        Assert.Empty(heard);

        buyEurope.OnEvent();
        Player.Step(1);
        // Too few coins sends only Shop_NotEnoughCoins and leaves the wallet, the level and the
        // buy button as they were.
        Assert.Equal(new[] { "Shop_NotEnoughCoins" }, heard);
        Assert.Equal(15, Coins.GetCountCoins()); // Europe has the default price, 30
        Assert.False(Levels.GetLevelInfo("Level_2_3").IsOpen || Geo.IsOpenLocation(TypeCampaign.Europe));
        Assert.True(Shown(europe, "Button_Buy"));
    }

    [Fact]
    public void BuyInTheUnlockWindowAsksTheStoreForTheCampaignWhichAnswersUnpaid()
    {
        // Clears AndroidBilling's recorded state so a purchase from an earlier test doesn't show
        // up here.
        AndroidBilling.Clear();
        var store = new GameObject("InAppBilling").AddComponent<InAppBehaviour>();
        new GameObject("UnlockWindow").AddComponent<BuyOpenLevelWindow>();
        Player.Step(2);
        int coins = Coins.GetCountCoins();
        var asked = new List<TypeCampaign>();
        // Records every campaign that reaches the shop's BuyCampaign command.
        Manager.MessageRegister<TypeCampaign>(this, ShopCommand.BuyCampaign.ToString(), asked.Add);
        Listen(Name.Shop_Reset_CoinsState);

        // The request names the campaign first; the window's buy message then turns it into a
        // BuyCampaign call, so the order matters.
        Manager.MessageCall(this, ShopCommand.RequestBuyUnlock.ToString(), TypeCampaign.Second); // a locked level's button
        Manager.MessageCall(this, Name.Shop_ApplayWindow_Buy.ToString());
        Player.Step(2);
        Assert.Equal(new[] { TypeCampaign.Second }, asked);
        // The store's billing field is private, so reflection reads it to see which product id was
        // requested.
        var billing = (AndroidBilling)typeof(InAppBehaviour).GetField("billing", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(store);
        Assert.Equal("com.zalrizo.potshotpirates.alllevelssecond", billing.GetPurchaseSKU());
        // An unpaid answer only resets the coins state: Level_2_2 stays locked and the balance is
        // unchanged.
        Assert.Equal(new[] { "Shop_Reset_CoinsState" }, heard);
        Assert.False(Levels.GetLevelInfo("Level_2_2").IsOpen);
        Assert.Equal(coins, Coins.GetCountCoins());
    }

    [Fact]
    public void APowerUpBoughtInALevelIsPaidSentAndMarkedUsedOrNotBoughtWithTooFewCoins()
    {
        Load("Level_1_1");
        var go = new GameObject("Kraken");
        // The object stays inactive until its fields are set, so the component starts with
        // typeItem and icon already in place.
        go.SetActive(false);
        go.AddComponent<BoxCollider>();
        SelectItemNm kraken = go.AddComponent<SelectItemNm>();
        kraken.typeItem = TypeItem.Kraken;
        kraken.icon = go.AddComponent<MeshRenderer>();
        go.SetActive(true);
        Player.Step(2);
        Listen(Name.Click_BonusShoot_Craken);
        Listen(Name.Shop_NotEnoughCoins);

        // 14 coins is one short of the Kraken's price of 15.
        Wallet(14);
        kraken.UseItem();
        Assert.Equal(new[] { "Shop_NotEnoughCoins" }, heard);
        Assert.Equal(14, Coins.GetCountCoins());
        // With nothing bought, the level at 1f still yields 3 stars.
        Assert.Equal(3, ScoreManagerNm.GetCoutnenableStars(1f));

        heard.Clear();
        // 20 minus the price of 15 leaves 5.
        Wallet(20);
        kraken.UseItem();
        Assert.Equal(new[] { "Click_BonusShoot_Craken" }, heard);
        Assert.Equal(5, Coins.GetCountCoins());
        Assert.Equal(0, ScoreManagerNm.GetCoutnenableStars(1f)); // a power-up was bought: no stars
    }

    [Fact]
    public void BuyAllGeolocationOpensEveryGeoLocationAfterASceneLoadToo()
    {
        // Asia is added as a GEO campaign so BuyAllGeolocation has a place beyond the catalogue's
        // own to open.
        GameLevelsManager.GetAllCompaignInfo().Add(new Compaign { eventToCall = Name.Click_Campaign_GEO, typeCampaign = TypeCampaign.Asia, type = TypeCompaignLevel.GEO });
        Load("Level_1_1"); // clears the bus: the shop and the geo achievement listen again

        // The result is checked with no frame step, so the locations must open during the message
        // handling itself.
        Manager.MessageCall(this, ShopCommand.BuyAllGeolocation.ToString());
        Assert.True(Geo.IsOpenLocation(TypeCampaign.Europe) && Geo.IsOpenLocation(TypeCampaign.Asia));
        Assert.True(Levels.GetLevelInfo("Level_2_3").IsOpen);
    }

    [Fact]
    public void TheGeoCampaignsSlidePanelTakesItsLengthFromTheLevelCount()
    {
        GameObject gui = GameTests.GuiRoot("GeoScreen");
        var panel = new GameObject("GeoPanel");
        panel.transform.parent = gui.transform;
        AccessSlidePanelScript slide = panel.AddComponent<AccessSlidePanelScript>();
        slide.material = new Material(Shader.Find("GUI"));
        // SetLenghtGeoPanel sets the slide panel's posYMin when the geo campaign is clicked.
        panel.AddComponent<SetLenghtGeoPanel>();
        gui.SetActive(true);
        new GameObject("LevelPanel").AddComponent<LevelHUDLoad>();
        // Two frames let both components start and register before the click message is sent.
        Player.Step(2);

        Manager.MessageCall(this, Name.Click_Campaign_GEO.ConvertToString());
        Assert.Equal(3 - 2, slide.posYMin); // three levels to a screen, two levels in Europe
    }

    [Fact]
    public void TheShipReportsTheCameraLimitForAWallAheadAwayFromTheOrigin()
    {
        Load("Level_1_1");
        var log = new List<string>();
        // Only plain Log entries are kept; the graph's limit line arrives as one.
        Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Log) log.Add(text); });
        var camera = new GameObject("CameraGraph");
        // The graph is set while the object is inactive, so VizioComponent has it when it starts.
        camera.SetActive(false);
        // On CAMERA/LIMIT REACHED the graph logs "limit", turning the ship's report into a log
        // line the test can check.
        camera.AddComponent<VizioComponent>().graph = "<graph><block id='limit' type='Obvobex.Vizio.UnityEngineBlocks.DebugLogDo'><pin name='messageIn'>limit</pin></block>"
            + "<on message='CAMERA/LIMIT REACHED' to='limit.In'/></graph>";
        camera.SetActive(true);
        Wall(new Vector3(24, 1, 0)); // 4 m to the side
        var ship = new GameObject("Ship");
        ship.SetActive(false);
        var anchor = new GameObject("RayAnchor");
        anchor.transform.parent = ship.transform;
        // With the anchor at (20, 0, 0), the first wall is 4 m along x, off to the side rather
        // than ahead.
        anchor.transform.position = new Vector3(20, 0, 0);
        ShipBrain brain = ship.AddComponent<ShipBrain>();
        brain.rayAnchor = anchor.transform;
        // Two balls in the level; only the second one's type has a pirate to stand in its slot.
        SceneResourseNm.Instanse.LevelBalls.Add(new CannonBallsSceneController.Ball { ballType = CannonBall.Type.Зажигательный });
        var deck = new GameObject("ShipHolder");
        deck.transform.parent = ship.transform;
        var hull = new GameObject("Ship_test");
        hull.transform.parent = deck.transform;
        for (int i = 0; i < 2; i++)
            new GameObject("pirate_" + i).transform.parent = hull.transform;
        // Only the Зажигательный type has a pirate, so its source belongs in pirate_1, the slot of
        // the second ball.
        brain.pirates = new[] { new ShipBrain.Pirate { type = CannonBall.Type.Зажигательный, source = new GameObject("Gunner") } };
        ship.SetActive(true);
        Player.Step(3);
        Assert.DoesNotContain("limit", log);
        // Slot 0 stays empty and slot 1 holds one child.
        Assert.Equal(new[] { 0, 1 }, new[] { hull.transform.GetChild(0).childCount, hull.transform.GetChild(1).childCount });

        Wall(new Vector3(20, 1, 2.5f)); // 2.5 m ahead
        // Moving the anchor to z 0.1 leaves 2.4 m to the new wall's centre, and the ship must now
        // report the limit.
        anchor.transform.position = new Vector3(20, 0, 0.1f);
        Player.Step(1);
        Assert.Contains("limit", log);
    }

    /// <summary>
    /// Places a 1 × 1 box, 4 m tall, on layer 10 at the given point; the first wall stays when the
    /// second is added.
    /// </summary>
    static void Wall(Vector3 at)
    {
        var wall = new GameObject("Limit") { layer = 10 };
        wall.transform.position = at;
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
    }
}
