// The social jobs whose whole path is in the build. The VK scene object "Communicator"
// holds VKCommunicator and the handlers with their actions, wired as the editor leaves them; the
// page stand-ins answer from their tables. Consumers are the first commit's own waiters.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ACCESS.Action;
using ACCESS.Command;
using ACCESS.Message;
using Game.Tool;
using Social;
using UnityEngine;
using WebPage;
using Xunit;
using MsgUser = Game.Social.Data.BaseSocialUser;
using Name = Obvobex.AGUI.Message.Name;
using OManager = Obvobex.AGUI.Message.Manager;
using Obvobex.AGUI.FSM;
using Pirates.Tool;

/// <summary>
/// Drives the game's social, store, analytics, Game Center and rate-prompt code through the
/// simulated player and checks what reaches its consumers. The VK and Facebook tests fill a page
/// table first (VkTable, FacebookTable), then build the scene objects (Communicator or a manager
/// component) and step frames so these wake before any request is sent. Requests go out through
/// CommandWaiter or DataWaiter, and RunWhile or RunUntil step frames until the waiter is done. Row
/// flattens each answer into pipe-joined columns for comparison. The billing, analytics and Game
/// Center classes keep static state, which the tests that use it clear.
/// </summary>
public class SocialTests : PlayerTest
{
    /// <summary>
    /// Both requests are made in the same frame, before either is answered. Each waiter must end up
    /// with only the profile for the id it asked for, so answers are matched to requests and not to
    /// whichever waiter listens first.
    /// </summary>
    [Fact]
    public void VkProfilesAskedTogetherComeBackEachToItsOwnWaiter()
    {
        VkTable();
        Communicator();
        // One frame lets the Communicator's components start before the waiters send, so the
        // requests find their handlers listening.
        Player.Step();

        var first = new CommandWaiter<cmdReqGetUsersInfo, cmdRespUsersInfo>(new cmdReqGetUsersInfo(new[] { "1002" }));
        var second = new CommandWaiter<cmdReqGetUsersInfo, cmdRespUsersInfo>(new cmdReqGetUsersInfo(new[] { "1003" }));
        RunWhile(() => first.InProgress() || second.InProgress());
        // Profile rows start with '|' because the VK profile answers here leave socialId empty.
        // Only the owner row carries an id.
        Assert.Equal(new[] { "|Anna|Orlova|1|5.6.1991|http://cs.vk.example/1002.jpg" }, first.GetData().usersInfo.Select(Row));
        Assert.Equal(new[] { "|Oleg|Sidorov|2|7.8.1992|http://cs.vk.example/1003.jpg" }, second.GetData().usersInfo.Select(Row));
    }

    [Fact]
    public void FacebookOwnerComesWithoutAVerifiedFieldOrAPicture()
    {
        FacebookPage page = FacebookTable();
        page.users["100"].verified = null; // the script sends "undefined"
        page.users["100"].picture = null;
        new GameObject("FacebookManager").AddComponent<FacebookManager>();
        // Five frames give the manager time to initialise and log in before the owner is asked
        // for. The init test below checks that this count is enough.
        Player.Step(5);

        var owner = new CommandWaiter<cmdReqGetOwnerInfo, cmdRespOwnerInfo>(new cmdReqGetOwnerInfo());
        RunWhile(owner.InProgress);
        // The two empty columns at the end are bdate, which the Facebook table never sets, and
        // photoUrl, which is empty because picture was nulled. A null verified must still let the
        // owner through.
        Assert.Equal("100|Mark|Lee|male||", Row(owner.GetData().ownerInfo));
    }

    /// <summary>
    /// Guards against a late time-out. Once the friend list has arrived, running past
    /// waitRequestTime plus one must leave the waiter finished and not in error.
    /// </summary>
    [Fact]
    public void AWaiterThatGotItsDataReportsNoTimeOutLater()
    {
        VkTable();
        Communicator();
        Player.Step();
        var friends = new DataWaiter<List<MsgUser>>("Request_GetFrendList", "Responce_FrendList");
        RunWhile(friends.InProgres);

        Run(DataWaiter<List<MsgUser>>.waitRequestTime + 1);

        Assert.False(friends.InProgres());
        Assert.False(friends.IsError);
    }

    /// <summary>
    /// This is the private handler field through which each action reaches its handler. A scene
    /// sets it in the editor; here Act sets it by reflection.
    /// </summary>
    static readonly FieldInfo HandlerField = typeof(AccessActionBase).GetField("handler", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test.
    /// </summary>
    public SocialTests()
    {
        Obvobex.AGUI.Message.Manager.ClearListeners(); // clears both buses
    }

    /// <summary>
    /// Adds an action of type T beside the handler and points its handler field at that handler.
    /// Callers do this while the object is inactive, so the action wakes already wired.
    /// </summary>
    static void Act<T>(AccessEventHandler handler) where T : AccessActionBase
    {
        HandlerField.SetValue(handler.gameObject.AddComponent<T>(), handler);
    }

    /// <summary>
    /// Builds and opens the VK page. Viewer 1001 is the owner, and the ids after the photo url in
    /// its row (1002, 1003) are its friends, in the order the friend list later returns them. The
    /// page is returned for the tests that read its AuthKey, order or window size.
    /// </summary>
    static VkPage VkTable()
    {
        var page = new VkPage { viewerId = "1001" };
        page.Add("1001", "Ivan", "Petrov", "2", "1.2.1990", "http://cs.vk.example/1001.jpg", "1002", "1003");
        page.Add("1002", "Anna", "Orlova", "1", "5.6.1991", "http://cs.vk.example/1002.jpg");
        page.Add("1003", "Oleg", "Sidorov", "2", "7.8.1992", "http://cs.vk.example/1003.jpg");
        page.Open();
        return page;
    }

    /// The "Communicator" object: the message stack's handler with its three actions, and the command
    /// stack's OnVkCommandHandler with its two actions.
    static GameObject Communicator()
    {
        var go = new GameObject("Communicator");
        // Kept inactive until every component and handler link is in place, so their wake-up at
        // the SetActive(true) below sees the whole object.
        go.SetActive(false);
        go.AddComponent<VKCommunicator>();
        var social = go.AddComponent<OnSocialNetworkHandler>();
        Act<VkGetOwnerInfoAction>(social);
        Act<VkGetAdvancedUsetInfoAction>(social);
        Act<VkGetFrendListAction>(social);
        var commands = go.AddComponent<Social.VK.OnVkCommandHandler>();
        // The command-stack owner action is named with its namespace to tell it apart from the
        // message-stack one added above.
        Act<Social.VK.VkGetOwnerInfoAction>(commands);
        Act<VkGetAdvancedUserInfoAction>(commands);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Steps up to seconds / Player.FrameTime frames and stops as soon as inProgress turns false.
    /// With a frame time of 0.02 s, the default 5 s allows 250 frames. The closing assert fails the
    /// test with a message if the wait ran out instead.
    /// </summary>
    static void RunWhile(System.Func<bool> inProgress, float seconds = 5f)
    {
        for (int i = 0; inProgress() && i < seconds / Player.FrameTime; i++)
            Player.Step();
        Assert.False(inProgress(), "no answer in " + seconds + " s");
    }

    /// <summary>
    /// Flattens a user to socialId|firstName|secondName|sex|bdate|photoUrl. Null fields join as
    /// empty, so missing values show as adjacent bars. Both overloads keep this column order, one
    /// for each user type the two stacks answer with.
    /// </summary>
    static string Row(MsgUser u) { return string.Join("|", u.socialId, u.firstName, u.secondName, u.sex, u.bdate, u.photoUrl); }
    static string Row(BaseSocialUser u) { return string.Join("|", u.socialId, u.firstName, u.secondName, u.sex, u.bdate, u.photoUrl); }

    [Fact]
    public void VkOwnerAndProfilesComeBackThroughBothStacks()
    {
        VkPage page = VkTable();
        Communicator();
        Run(1.1f); // the owner actions ask the page for the start params after a second

        // Message stack: Request_GetOwnerInfo answered by Responce_OwnerInfo.
        var owners = new List<MsgUser>();
        // The listener is registered before the request, so the answer cannot be sent before
        // anyone hears it.
        Manager.MessageRegister<MsgUser>(this, "Responce_OwnerInfo", owners.Add);
        Manager.MessageCall<object>(this, "Request_GetOwnerInfo", this);
        RunWhile(() => owners.Count == 0);
        Assert.Equal("1001|Ivan|Petrov|2|1.2.1990|http://cs.vk.example/1001.jpg", Row(owners[0]));
        // The owner also carries the page's AuthKey, which Row leaves out, so it is compared on
        // its own.
        Assert.Equal(page.AuthKey, owners[0].authKey);

        // The ids are asked for as 1003 then 1002, and the answer keeps that order.
        var users = new DataWaiter<List<string>, List<MsgUser>>("Request_GetUsersInfo", new List<string> { "1003", "1002" }, "Responce_UsersInfo");
        RunWhile(users.InProgres);
        Assert.Equal(new[] { "|Oleg|Sidorov|2|7.8.1992|http://cs.vk.example/1003.jpg", "|Anna|Orlova|1|5.6.1991|http://cs.vk.example/1002.jpg" },
            users.GetData().Select(Row));

        // Command stack: each waiter gets the answer to its own request.
        var owner = new CommandWaiter<cmdReqGetOwnerInfo, cmdRespOwnerInfo>(new cmdReqGetOwnerInfo());
        // The command stack must return the same owner and the same AuthKey that the message stack
        // did.
        RunWhile(owner.InProgress);
        Assert.Equal("1001|Ivan|Petrov|2|1.2.1990|http://cs.vk.example/1001.jpg", Row(owner.GetData().ownerInfo));
        Assert.Equal(page.AuthKey, owner.GetData().ownerInfo.authKey);

        // Here the ids are asked for in ascending order, and the rows follow that order.
        var profiles = new CommandWaiter<cmdReqGetUsersInfo, cmdRespUsersInfo>(new cmdReqGetUsersInfo(new[] { "1002", "1003" }));
        RunWhile(profiles.InProgress);
        Assert.Equal(new[] { "|Anna|Orlova|1|5.6.1991|http://cs.vk.example/1002.jpg", "|Oleg|Sidorov|2|7.8.1992|http://cs.vk.example/1003.jpg" },
            profiles.GetData().usersInfo.Select(Row));
    }

    [Fact]
    public void VkFriendListComesBackWithProfiles()
    {
        VkTable();
        Communicator();
        Player.Step();

        // As TestFriendFoto asks for it.
        var friends = new DataWaiter<List<MsgUser>>("Request_GetFrendList", "Responce_FrendList");
        RunWhile(friends.InProgres);
        Assert.False(friends.IsError);
        // The friends come back with their profiles filled in, in the owner's friend order 1002,
        // 1003.
        Assert.Equal(new[] { "|Anna|Orlova|1|5.6.1991|http://cs.vk.example/1002.jpg", "|Oleg|Sidorov|2|7.8.1992|http://cs.vk.example/1003.jpg" },
            friends.GetData().Select(Row));
    }

    [Fact]
    public void TextureLoadsFromAUrlForItsRequester()
    {
        // Each url gets PNG bytes of a texture with its own size (2×3 and 4×1), so the result
        // shows which download a waiter received.
        Player.RegisterUrl("http://cs.vk.example/a.png", new Texture2D(2, 3).EncodeToPNG());
        Player.RegisterUrl("http://cs.vk.example/b.png", new Texture2D(4, 1).EncodeToPNG());
        var go = new GameObject("Communicator");
        go.SetActive(false);
        // Only OnAppToolHandler with its texture action is needed, built inactive in the same way
        // as the Communicator.
        Act<LoadTextureForUrlAction>(go.AddComponent<OnAppToolHandler>());
        go.SetActive(true);
        Player.Step();

        var a = new DataWaiter<string, Texture>("Texture_RequestGetForUrl", "http://cs.vk.example/a.png", "Texture_ResponceForUrl");
        var b = new DataWaiter<string, Texture>("Texture_RequestGetForUrl", "http://cs.vk.example/b.png", "Texture_ResponceForUrl");
        // Both requests use the same request and answer names at once. The widths and heights
        // below show that each waiter still got the texture for its own url.
        RunWhile(() => a.InProgres() || b.InProgres());
        Assert.Equal((2, 3), (a.GetData().width, a.GetData().height));
        Assert.Equal((4, 1), (b.GetData().width, b.GetData().height));
    }

    /// <summary>
    /// Builds and opens the Facebook page. User 100 is the logged-in user and 101 its friend; after
    /// the picture url come the friend ids. No birthday is given, so bdate columns stay empty.
    /// </summary>
    static FacebookPage FacebookTable()
    {
        var page = new FacebookPage { me = "100" };
        page.Add("100", "Mark", "Lee", "male", "https://graph.example/100.jpg", "101");
        page.Add("101", "Sara", "Kim", "female", "https://graph.example/101.jpg");
        page.Open();
        return page;
    }

    [Fact]
    public void FacebookInitsLogsInAndGivesTheOwnerWithPhoto()
    {
        FacebookPage page = FacebookTable();
        var manager = new GameObject("FacebookManager").AddComponent<FacebookManager>();
        // Set before the first step. The page's appId after five frames shows that the manager
        // passed it on during init.
        manager.ApplicationId = "4242";
        Player.Step(5);
        Assert.Equal("4242", page.appId);
        Assert.True(manager.GraphInit);
        Assert.True(manager.MyUserLogin);

        var owner = new CommandWaiter<cmdReqGetOwnerInfo, cmdRespOwnerInfo>(new cmdReqGetOwnerInfo());
        RunWhile(owner.InProgress);
        // Unlike the test where picture is nulled, this owner row ends with the picture url in
        // photoUrl.
        Assert.Equal("100|Mark|Lee|male||https://graph.example/100.jpg", Row(owner.GetData().ownerInfo));
    }

    [Fact]
    public void FacebookTestPanelLogsTheOwnerAndThePayOutcome()
    {
        FacebookPage page = FacebookTable();
        new GameObject("FacebookManager").AddComponent<FacebookManager>();
        new GameObject("FacebookTest").AddComponent<FacebookTest>();
        Player.Step(5);

        // Buttons are pressed by their label. The panel prints the owner as a SocialUser line to
        // the page console, where the assertion finds it among the other lines.
        Player.PressButton("GetOwnerInfo");
        Player.Step(10);
        Assert.Contains("SocialUser: socialId = 100, authKey = , firstName = Mark, secondName = Lee, bdate = , sex = male, photoUrl = https://graph.example/100.jpg", page.console);

        // The pay dialog's outcome on this page is printed as the last console line.
        Player.PressButton("PayDialog");
        Player.Step(5);
        Assert.Equal("canceled", page.console.Last());
    }

    [Fact]
    public void FacebookTestPanelLogsTheFriendsOfTheLoggedInUser()
    {
        FacebookPage page = FacebookTable();
        // Adds a second friend with no picture url, placed in the owner's friend list after 101.
        page.Add("102", "Tom", "Ray", "male", null);
        page.users["100"].friends.Add("102");
        new GameObject("FacebookManager").AddComponent<FacebookManager>();
        new GameObject("FacebookTest").AddComponent<FacebookTest>();
        Player.Step(5);
        // The init lines are dropped, so the console holds only what the button prints.
        page.console.Clear();

        Player.PressButton("GetfriendList");
        Player.Step(5);
        // In this list the whole name sits in firstName, and every column other than the id is
        // empty. The friend lines follow the header in friend order.
        Assert.Equal(new[] { "Firend list:",
            "SocialUser: socialId = 101, authKey = , firstName = Sara Kim, secondName = , bdate = , sex = , photoUrl = ",
            "SocialUser: socialId = 102, authKey = , firstName = Tom Ray, secondName = , bdate = , sex = , photoUrl = " }, page.console);
    }

    [Fact]
    public void FacebookUsersInfoAnswersEachIdWithWhatThePageReturns()
    {
        FacebookTable();
        new GameObject("FacebookManager").AddComponent<FacebookManager>();
        Player.Step(5);

        var users = new CommandWaiter<cmdReqGetUsersInfo, cmdRespUsersInfo>(new cmdReqGetUsersInfo(new[] { "101", "100" }));
        RunWhile(users.InProgress);
        // The answer keeps the requested order 101, 100, and bdate and photoUrl are empty for
        // both.
        Assert.Equal(new[] { "101|Sara|Kim|female||", "100|Mark|Lee|male||" }, users.GetData().usersInfo.Select(Row));

        // An id the page does not know: its script sends each field undefined.
        var unknown = new CommandWaiter<cmdReqGetUsersInfo, cmdRespUsersInfo>(new cmdReqGetUsersInfo("999"));
        RunWhile(unknown.InProgress);
        // For an id the page does not know, socialId, the names and sex come through as the text
        // 'undefined', while bdate and photoUrl stay empty.
        Assert.Equal(new[] { "undefined|undefined|undefined|undefined||" }, unknown.GetData().usersInfo.Select(Row));
    }

    /// Steps frames until done() or the wall-clock timeout: the game server answers on other threads.
    static void RunUntil(System.Func<bool> done, int milliseconds = 5000)
    {
        // Sleeping one millisecond per frame gives the server threads time to run between steps.
        // The loop ends on done() or at the timeout, and the assert reports which happened.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < milliseconds)
        {
            Player.Step();
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(done(), "not done in " + milliseconds + " ms");
    }

    [Fact]
    public void GameServerLogsInWithTheVkOwnerGivesItsCoinsAndSavesEachChange()
    {
        GServer.ServerAddress.Port = 0; // a free port on this machine
        // The server is stopped in the finally block, so a failed assertion does not leave it
        // running for later tests.
        GServer.GameServer.Start();
        try
        {
            GameTests.Catalogue();
            // The VK owner 1001 starts with 250 coins on the server. The local count reaching 250
            // means the login with the VK owner went through and the balance was fetched.
            GServer.GameServer.SetMoney("1001", 250);
            VkTable();
            Communicator();
            var server = new GameObject("SocialServer").AddComponent<SocialServer>();
            Pirates.Tool.CoinManager coins = Pirates.Tool.GameToolsFactory.GetCoinManager();
            RunUntil(() => coins.GetCountCoins() == 250);

            // Each change is awaited on the server's side: 250 + 5 = 255, then 255 − 100 = 155.
            coins.AddCoins(5);
            RunUntil(() => GServer.GameServer.Money("1001") == 255);
            coins.CostCoins(100);
            RunUntil(() => GServer.GameServer.Money("1001") == 155);

            var exceptions = new List<string>();
            // Only exceptions logged from here on count, so the check covers just the destroy and
            // the frame after it.
            Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); });
            Object.Destroy(server.gameObject);
            Player.Step();
            Assert.Empty(exceptions); // the connection closes without throwing
        }
        finally { GServer.GameServer.Stop(); }
    }

    /// <summary>
    /// Turns a Name value into the string the game's bus uses for that message, so listeners and
    /// calls can be written with it.
    /// </summary>
    static string N(Name name) { return Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(name); }

    /// Records, in order, each of the given no-argument messages of the game's bus that is sent.
    List<string> Hear(params string[] names)
    {
        var heard = new List<string>();
        foreach (string name in names)
        {
            string n = name;
            OManager.MessageRegister(this, n, () => heard.Add(n));
        }
        // The list is returned at once and keeps filling as messages arrive. Clearing it, as
        // outcome does below, starts a fresh record.
        return heard;
    }

    [Fact]
    public void InAppPurchasesAnsweredUnpaidChangeNothingAndPaidOnesOpenTheCampaignAndAddCoins()
    {
        // The billing class keeps static state that outlives a test, so it is cleared here and
        // again at the end.
        AndroidBilling.Clear();
        GameTests.Catalogue();
        // Availability is set to No first, so the Yes asserted after the shop starts shows that
        // the shop set it.
        FSMCore.SetStateOn(FSMStates.ShopState_ShopWebAvailable_No, this);
        aLevelMemory levels = GameToolsFactory.Instanse.LevelScoreManager;
        // Scores are cleared so that Level_3_2 starts shut and its opening can only come from the
        // purchase.
        levels.ClearAllScore();
        CoinManager coins = GameToolsFactory.GetCoinManager();
        int coinsBefore = coins.GetCountCoins();
        List<string> heard = Hear(N(Name.Shop_Reset_CoinsState), N(Name.Purchases_PayGoldSuccess), N(Name.Shop_ShowCoinsBar),
            N(Name.Store_Restore_Empty), N(Name.Store_Restore_Campaign2), N(Name.Store_Restore_Geo), ShopCommand.BuyAllGeolocation.ToString());
        // RefrechGold carries a count, so a separate listener records it with its value, for
        // example 'RefrechGold 500'.
        OManager.MessageRegister<int>(this, ShopCommand.RefrechGold.ToString(), c => heard.Add("RefrechGold " + c));
        var shop = new GameObject("InAppBilling").AddComponent<InAppBehaviour>();
        Player.Step(2);
        Assert.True(FSMCore.GetStateCondition(FSMStates.ShopState_ShopWebAvailable_Yes));
        Assert.True(FSMCore.GetStateCondition(FSM2VisualStudio.PURCHASES.AVAILABLE));

        System.Action buyCampaign = () => OManager.MessageCall(this, ShopCommand.BuyCampaign.ToString(), TypeCampaign.Second);
        System.Action buyGeo = () => OManager.MessageCall(this, N(Name.Store_BuyAll_Geolocation));
        // No message buys coins here: a scene's button would call the method by name.
        System.Action buyCoins = () => shop.SendMessage("purchaseProduct", "com.zalrizo.potshotpirates.coins500");
        // Each outcome clears the record, runs one purchase, steps three frames for the answer and
        // returns the messages heard, in order.
        System.Func<System.Action, string[]> outcome = act => { heard.Clear(); act(); Player.Step(3); return heard.ToArray(); };

        // Unpaid (the store stand-in's answer): nothing opens, no coins, the shop resets.
        Assert.Equal(new[] { N(Name.Shop_Reset_CoinsState) }, outcome(buyCampaign));
        Assert.Equal(new[] { N(Name.Shop_Reset_CoinsState) }, outcome(buyGeo));
        Assert.Equal(new[] { N(Name.Shop_Reset_CoinsState) }, outcome(buyCoins));
        Assert.Equal(new[] { N(Name.Store_Restore_Empty) }, outcome(shop.RestoreTransactions));
        // Unpaid answers leave the level shut and the coin count unchanged.
        Assert.False(levels.GetLevelInfo("Level_3_2").IsOpen);
        Assert.Equal(coinsBefore, coins.GetCountCoins());

        // Paid, as a test sets it.
        AndroidBilling.paid = true;
        // A paid campaign sends none of the recorded messages, but it opens Level_3_2 while
        // Level_3_1 stays shut.
        Assert.Empty(outcome(buyCampaign));
        Assert.True(levels.GetLevelInfo("Level_3_2").IsOpen);
        Assert.False(levels.GetLevelInfo("Level_3_1").IsOpen);
        Assert.Equal(new[] { ShopCommand.BuyAllGeolocation.ToString() }, outcome(buyGeo));
        // A paid coin pack sends success, shop reset, RefrechGold with 500 and then the coin bar,
        // and the coins rise by exactly 500.
        Assert.Equal(new[] { N(Name.Purchases_PayGoldSuccess), N(Name.Shop_Reset_CoinsState), "RefrechGold 500", N(Name.Shop_ShowCoinsBar) }, outcome(buyCoins));
        Assert.Equal(coinsBefore + 500, coins.GetCountCoins());

        // Restore: what is owned comes back (the coins were consumed).
        levels.ClearAllScore();
        // Restore announces the campaign, replays BuyAllGeolocation and then announces
        // geolocation. It also reopens Level_3_2 after the scores were cleared.
        Assert.Equal(new[] { N(Name.Store_Restore_Campaign2), ShopCommand.BuyAllGeolocation.ToString(), N(Name.Store_Restore_Geo) }, outcome(shop.RestoreTransactions));
        Assert.True(levels.GetLevelInfo("Level_3_2").IsOpen);
        AndroidBilling.Clear();
    }

    [Fact]
    public void VkBuyRequestOpensTheOrderBoxAndItsOutcomeReachesTheBus()
    {
        VkPage page = VkTable();
        Communicator();
        // The purchase action sits on its own Shop object. Two frames let it and the Communicator
        // start.
        new GameObject("Shop").AddComponent<Social.VK.VkPurchaseAction>();
        Player.Step(2);
        var heard = new List<string>();
        // Listeners on this bus record the three purchase messages by enum name, so each row's
        // expectation is a single space-joined string.
        foreach (MessageName name in new[] { MessageName.Purchases_PayGoldSuccess, MessageName.Shop_Reset_CoinsState, MessageName.Shop_ShowCoinsBar })
        {
            MessageName n = name;
            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(n), () => heard.Add(n.ToString()));
        }

        // Each row sets the page's order outcome and then buys item 25. Only Success is paid, and
        // only Success adds the success and coin-bar messages.
        foreach (var (outcome, paid, messages) in new[]
        {
            (VkPage.OrderOutcome.Cancel, false, "Shop_Reset_CoinsState"),
            (VkPage.OrderOutcome.Fail, false, "Shop_Reset_CoinsState"),
            (VkPage.OrderOutcome.Success, true, "Purchases_PayGoldSuccess Shop_Reset_CoinsState Shop_ShowCoinsBar"),
        })
        {
            page.order = outcome;
            heard.Clear();
            var buy = new CommandWaiter<Purchase.cmdReqBuyItem, Purchase.cmdRespBuyItem>(
                new Purchase.cmdReqBuyItem { purcaseItem = new Purchase.BasePurcaseItem(25, "25 coins") });
            // Checked before any frame has run, so the resize happens while the request is being
            // sent.
            Assert.Equal((820, 1), (page.width, page.height)); // the app window makes room for the box
            RunWhile(buy.InProgress);
            // The order placed with the page is the item id as text.
            Assert.Equal("25", page.orders.Last());
            Assert.Equal(paid, buy.GetData().isSuccessful);
            Assert.Equal(25, buy.GetData().purcaseItem.itemId);
            Assert.Equal(messages, string.Join(" ", heard));
            // After 1.1 s the window is back to 820×735, ready for the next row's resize check.
            Run(1.1f);
            Assert.Equal((820, 735), (page.width, page.height));
        }
    }

    /// A new launch of the game as far as Game Center goes: the component registers with the service
    /// again, and the service forgets the handlers of the last launch.
    static GameCenterCore LaunchGameCenter()
    {
        // Resetting the static IsRegistered flag lets the new component register again. Nulling
        // the ConnectionState and ResponseScoresSuccess events drops the handlers left by earlier
        // launches.
        typeof(GameCenterCore).GetField("IsRegistered", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        foreach (string e in new[] { "ConnectionState", "ResponseScoresSuccess" })
            typeof(GameCenter.Service).GetField(e, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var core = new GameObject("GameCenter").AddComponent<GameCenterCore>();
        // Two frames let the component start and, when signed in, send its saved queue.
        Player.Step(2);
        return core;
    }

    [Fact]
    public void GameCenterReportsOrQueuesAchievementsInPlayerPrefsUntilSignedIn()
    {
        // The service state is static, so it is cleared at the start and at the end.
        GameCenter.Service.Clear();
        GameCenter.Service.signedIn = false;
        GameCenterCore core = LaunchGameCenter();
        Assert.False(GameCenter.Service.IsAuthenticated);
        // While signed out, every post is held back. Cannoneer_1 is posted twice on purpose.
        core.PostAchievment("Achievement_Cannoneer_1");
        core.PostAchievment("Achievement_Corsair_1");
        core.PostAchievment("Achievement_Cannoneer_1");
        Assert.Empty(GameCenter.Service.achievements);

        Application.Quit(); // the queue is saved on quit
        Player.Step();
        string saved = PlayerPrefs.GetString("GameCenterCore_data");
        Assert.NotEmpty(saved);

        // The next launch, signed in: the saved queue is sent, then reports go straight out.
        Player.Reset();
        PlayerPrefs.SetString("GameCenterCore_data", saved);
        GameCenter.Service.signedIn = true;
        core = LaunchGameCenter();
        // On launch the queue goes out in posting order, with the repeated Cannoneer_1 sent once,
        // and the queue is then empty.
        Assert.Equal(new[] { "Achievement_Cannoneer_1", "Achievement_Corsair_1" }, GameCenter.Service.achievements);
        Assert.Empty(core.achievmentsForPost);
        core.PostAchievment("Achievement_Cannoneer_2");
        // Once signed in, achievements and scores go straight to the service; the score is
        // reported under All_Score.
        core.PostScores(1200);
        Assert.Equal("Achievement_Cannoneer_2", GameCenter.Service.achievements.Last());
        Assert.Equal(new[] { new KeyValuePair<string, long>("All_Score", 1200) }, GameCenter.Service.scores);
        GameCenter.Service.Clear();
    }

    /// An event as Flurry got it: name, "*" if timed, "~" once ended, then its parameters but the times
    /// and the ones left empty.
    static string Ev(FlurryAndroid.Event e)
    {
        // For example, a timed LevelPlayed that has not ended, with LevelName=Level_1_1 and one
        // empty parameter, gives 'LevelPlayed* LevelName=Level_1_1'. Keys ending in Time, such as
        // LevelPlayTime, are checked separately.
        return e.name + (e.timed ? "*" : "") + (e.ended ? "~" : "") + " " +
            string.Join(",", e.parameters.Where(p => !p.Key.EndsWith("Time") && p.Value != "").OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value));
    }

    [Fact]
    public void GameMessagesBecomeFlurryEventsInTheirSession()
    {
        // FlurryAndroid's event record and session flag are static, so they are cleared first.
        FlurryAndroid.Clear();
        // ActiveScene is a private static of FlurryPotshotPirates that survives between tests, so
        // it is reset to empty before the session starts.
        typeof(FlurryPotshotPirates).GetField("ActiveScene", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
        GameTests.Catalogue();
        // Scene 2 is registered as Level_1_1 with the main GUI, so the LoadLevel calls below have
        // a level to load.
        Player.RegisterScene(2, "Level_1_1", GameTests.MainGui);
        new GameObject("FlurryAndroidManager").AddComponent<FlurryAndroidManager>();
        new GameObject("prime[31]");
        var flurry = new GameObject("Flurry").AddComponent<FlurryPotshotPiratesBehaviour>();
        // After two frames the session is open. It holds the timed GameSession and a FirstLaunch
        // event with the device fields read from SystemInfo.
        Player.Step(2);
        Assert.True(FlurryAndroid.sessionOpen);
        Assert.Equal(new[] { "GameSession* ", "FirstLaunch DeviceModel=PC,DeviceName=" + SystemInfo.deviceName + ",DeviceType=" + SystemInfo.deviceType +
            ",DeviceUniqueIdentifier=" + SystemInfo.deviceUniqueIdentifier + ",OperatingSystem=" + SystemInfo.operatingSystem }, FlurryAndroid.events.Select(Ev));

        // Returns only the events added by one action and the frame after it, formatted by Ev.
        System.Func<System.Action, string[]> logged = act =>
        {
            int before = FlurryAndroid.events.Count;
            act();
            Player.Step();
            return FlurryAndroid.events.Skip(before).Select(Ev).ToArray();
        };
        Assert.Equal(new[] { "LevelPlayed* IsReplayedInThisSession=False,LevelName=Level_1_1" }, logged(() => SceneManager.Instance.LoadLevel("Level_1_1")));
        // Three seconds of play, which LevelPlayTime on the ended LevelPlayed must reflect within
        // 2.9 to 3.2 s.
        Run(3f);
        Assert.Equal(new[] { "LevelVictory LevelName=Level_1_1,Score=900,ShotsLeft=1" }, logged(() => OManager.MessageCall(this, N(Name.Show_VictoryWindow), 900)));
        Assert.True(FlurryAndroid.events.Single(e => e.name == "LevelPlayed").ended);
        Assert.InRange(float.Parse(FlurryAndroid.events.Last().parameters["LevelPlayTime"], System.Globalization.CultureInfo.CurrentCulture), 2.9f, 3.2f);
        // Loading the same level again in this session is flagged as a replay.
        Assert.Equal(new[] { "LevelPlayed* IsReplayedInThisSession=True,LevelName=Level_1_1" }, logged(() => SceneManager.Instance.LoadLevel("Level_1_1")));
        Assert.Equal(new[] { "LevelDefeat LevelName=Level_1_1,ShotsLeft=1" }, logged(() => OManager.MessageCall(this, N(Name.Show_DefeatWindow))));
        Assert.Equal(new[] { "LevelRestart LevelName=Level_1_1,ShotsLeft=1" }, logged(() => OManager.MessageCall(this, N(Name.Click_RestartLevel))));
        Assert.Equal(new[] { "BuyPowerUp LevelName=Level_1_1,PowerUpName=Triple,ShotsLeft=1" }, logged(() => OManager.MessageCall(this, N(Name.Click_BonusShoot_Triple))));
        Assert.Equal(new[] { "AchievementAquired AchievementName=Achievement_Flint_1,LevelName=Level_1_1" }, logged(() => OManager.MessageCall(this, N(Name.Achievement_Flint_1))));

        // A purchase: what was bought, then its success; the first one marks a paying user, once.
        OManager.MessageCall(this, ShopCommand.BuyAllGeolocation.ToString());
        // AllGeolocations is the first purchase, so it also marks the paying user. The campaign
        // purchase after it gives only InAppPurchase.
        Assert.Equal(new[] { "InAppPurchase PurchaseType=AllGeolocations", "UniquePayingUser LevelName=Level_1_1,PurchaseType=AllGeolocations" },
            logged(() => OManager.MessageCall(this, N(Name.Shop_PurchaseSuccessful))));
        OManager.MessageCall(this, ShopCommand.BuyUnlock.ToString(), TypeCampaign.Second);
        Assert.Equal(new[] { "InAppPurchase PurchaseType=Second" }, logged(() => OManager.MessageCall(this, N(Name.Shop_PurchaseSuccessful))));

        // Losing focus closes the session and ends the timed GameSession event.
        flurry.SendMessage("OnApplicationFocus", false);
        Assert.False(FlurryAndroid.sessionOpen);
        Assert.True(FlurryAndroid.events.First(e => e.name == "GameSession").ended);
    }

    [Fact]
    public void AdActionsShowAndHideTheTopBannerWhileAdsAreEnabled()
    {
        FlurryAndroid.Clear();
        var go = new GameObject("Ads");
        // Show and hide share one object with the enable and disable actions. The shown-ads record
        // is static, so it is cleared before and after.
        var show = go.AddComponent<FlurryShowCommonTopAdBanner>();
        var hide = go.AddComponent<FlurryHideCommonTopAdBanner>();
        go.AddComponent<FlurryEnableAds>().DoAction();
        show.DoAction();
        Assert.Equal(new[] { "COMMON_TOP_BANNER_ADSPACE" }, FlurryAndroid.shownAds);
        hide.DoAction();
        Assert.Empty(FlurryAndroid.shownAds);

        // With ads disabled, show adds nothing; enabling ads again brings the banner back.
        go.AddComponent<FlurryDisableAds>().DoAction();
        show.DoAction();
        Assert.Empty(FlurryAndroid.shownAds);
        go.GetComponent<FlurryEnableAds>().DoAction();
        show.DoAction();
        Assert.Equal(new[] { "COMMON_TOP_BANNER_ADSPACE" }, FlurryAndroid.shownAds);
        FlurryAndroid.Clear();
    }

    [Fact]
    public void RateAppPromptAppearsAfterItsPlayTimeAndRemembersTheAnswer()
    {
        // Each load of scene 2 sets Game_InPlay, so the game stays in play across the level
        // changes.
        Player.RegisterScene(2, "Level_1_1", () => FSMCore.SetStateOn(FSMStates.Game_InPlay, this));
        FSMCore.SetStateOn(FSMStates.Game_InPlay, this);
        var vote = new GameObject("Vote").AddComponent<OnVoteHandler>();
        vote.widgetPrefab = Player.Prefab("VoteWidget");
        vote.widgetPrefabLight = Player.Prefab("VoteWidgetLight");
        // Counts active objects whose names start with VoteWidget, which covers both the full
        // prefab and the light one.
        System.Func<int> widgets = () => Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("VoteWidget") && t.gameObject.activeInHierarchy);
        System.Action nextLevel = () => { SceneManager.Instance.LoadLevel("Level_1_1"); Player.Step(2); };

        // 290 s gives no prompt. Another 15 s makes 305 s, past the threshold, so the following
        // load shows one.
        Run(290f);
        nextLevel();
        Assert.Equal(0, widgets()); // not yet: 300 s of play first
        Run(15f);
        nextLevel();
        Assert.Equal(1, widgets()); // the full version's widget, at the first load after its time
        List<string> heard = Hear(N(Name.Vote_RewardPlayer));
        vote.SendMessage("OnApplicationPause", false); // back in the game after voting
        Assert.Equal(new[] { N(Name.Vote_RewardPlayer) }, heard);

        // Confirming stores voteCanceled = 1, where the -1 default would mean nothing was stored.
        // After that no prompt comes, even after another 310 s.
        OManager.MessageCall(this, N(Name.Vote_Button_Confirm));
        Assert.Equal(1, PlayerPrefs.GetInt("voteCanceled", -1));
        nextLevel();
        Run(310f);
        nextLevel();
        Assert.Equal(0, widgets()); // answered: the old one went with its level, no new one comes
    }

    /// A session of the game in play with the rate-app handler as its scene holds it; gives the count of prompts shown.
    System.Func<int> VoteSession()
    {
        Player.RegisterScene(2, "Level_1_1", () => FSMCore.SetStateOn(FSMStates.Game_InPlay, this));
        FSMCore.SetStateOn(FSMStates.Game_InPlay, this);
        var vote = new GameObject("Vote").AddComponent<OnVoteHandler>();
        vote.widgetPrefab = Player.Prefab("VoteWidget");
        vote.widgetPrefabLight = Player.Prefab("VoteWidgetLight");
        // The returned counter counts active VoteWidget objects, as in the test above.
        return () => Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("VoteWidget") && t.gameObject.activeInHierarchy);
    }

    [Fact]
    public void RateAppLaterHoldsThePromptBackForADayAcrossSessions()
    {
        // Loads Level_1_1 again and steps two frames; prompts are checked at such loads.
        System.Action nextLevel = () => { SceneManager.Instance.LoadLevel("Level_1_1"); Player.Step(2); };
        System.Func<int> widgets = VoteSession();
        Run(301f);
        nextLevel();
        Assert.Equal(1, widgets());
        // Later stores a time in voteLate, read back here to carry into the next sessions.
        OManager.MessageCall(this, N(Name.Vote_Button_Late));
        float later = PlayerPrefs.GetFloat("voteLate");

        // A new session within the day: no prompt after its play time.
        Player.Reset();
        // Written back after the reset, so the new session sees Later as just pressed.
        PlayerPrefs.SetFloat("voteLate", later);
        widgets = VoteSession();
        Run(310f);
        nextLevel();
        Assert.Equal(0, widgets());

        // A new session that starts a day and three minutes after "Later": the prompt is back after its play time.
        Player.Reset();
        // 60 × 60 × 24 + 180 = 86580 s, one day and three minutes. Moving voteLate that far back
        // makes the day count as passed.
        PlayerPrefs.SetFloat("voteLate", later - (60 * 60 * 24 + 180));
        widgets = VoteSession();
        Run(310f);
        nextLevel();
        Assert.Equal(1, widgets());
    }
}
