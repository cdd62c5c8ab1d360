// The two GUI framework cores (ACCESS and Obvobex.AGUI): message buses, FSMs, commands.
using System.Collections.Generic;
using ACCESS.Command;
using ACCESS.FSM;
using Xunit;
using AManager = ACCESS.Message.Manager;
using OManager = Obvobex.AGUI.Message.Manager;
using AFSM = ACCESS.FSM.FSMCore;
using OFSM = Obvobex.AGUI.FSM.FSMCore;
using AState = ACCESS.FSM.FSMStates;
using OState = Obvobex.AGUI.FSM.FSMStates;

/// <summary>
/// Both message buses keep their listeners in static state, so every test here writes into its own
/// log and compares the whole sequence, which checks call order as well as which listeners ran.
/// </summary>
public class GuiMessageTests : PlayerTest
{
    /// <summary>
    /// A separate object used only as the sender, so the tests can tell it apart from the
    /// registering test instance passed as owner.
    /// </summary>
    readonly object sender = new object();
    readonly List<string> log = new List<string>();

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test; without it,
    /// listeners left by an earlier test would also write to the log.
    /// </summary>
    public GuiMessageTests()
    {
        OManager.ClearListeners(); // clears both buses
    }

    [Fact]
    public void AccessBusCallsListenersOfTheSameNameAndArgumentTypes()
    {
        // The zero-argument listener copies CurrentSender while the call is in progress; after the
        // calls, the test expects the property to be null again.
        object seenSender = null;
        // Listeners are matched by name and by the exact argument types: the call with 7 reaches
        // only the int listener, so the string listener never adds an "s:" entry, and 7, "x"
        // reaches only the int, string listener.
        AManager.MessageRegister(this, "Hit", () => { log.Add("0"); seenSender = AManager.CurrentSender; });
        AManager.MessageRegister<int>(this, "Hit", a => log.Add("1:" + a));
        AManager.MessageRegister<string>(this, "Hit", a => log.Add("s:" + a));
        AManager.MessageRegister<int, string>(this, "Hit", (a, b) => log.Add("2:" + a + b));
        AManager.MessageRegister<int, int, int>(this, "Hit", (a, b, c) => log.Add("3:" + a + b + c));
        AManager.MessageRegister<int, int, int, int>(this, "Hit", (a, b, c, d) => log.Add("4:" + a + b + c + d));
        AManager.MessageRegister<int, int, int, int, int>(this, "Hit", (a, b, c, d, e) => log.Add("5:" + a + b + c + d + e));
        // Registered with an enum value but called below with the string "GAME_FIRST_START", and
        // the call still arrives, so the enum's name and the string resolve to the same message.
        AManager.MessageRegister(this, ACCESS.Message.MessageName.GAME_FIRST_START, () => log.Add("enum"));

        AManager.MessageCall(sender, "Hit");
        AManager.MessageCall(sender, "Hit", 7);
        AManager.MessageCall(sender, "Hit", 7, "x");
        AManager.MessageCall(sender, "Hit", 1, 2, 3);
        AManager.MessageCall(sender, "Hit", 1, 2, 3, 4);
        AManager.MessageCall(sender, "Hit", 1, 2, 3, 4, 5);
        AManager.MessageCall(sender, "GAME_FIRST_START");
        // A name with no listeners must be a silent no-op: it adds nothing to the log and throws
        // nothing.
        AManager.MessageCall(sender, "Miss", 7);

        Assert.Equal(new[] { "0", "1:7", "2:7x", "3:123", "4:1234", "5:12345", "enum" }, log);
        Assert.Same(sender, seenSender);
        Assert.Null(AManager.CurrentSender);
    }

    [Fact]
    public void ObvobexBusCallsListenersOfTheSameNameAndArgumentTypes()
    {
        object seenSender = null;
        // Same checks as the ACCESS test, without the enum registration overload.
        OManager.MessageRegister(this, "Hit", () => { log.Add("0"); seenSender = OManager.CurrentSender; });
        OManager.MessageRegister<int>(this, "Hit", a => log.Add("1:" + a));
        OManager.MessageRegister<string>(this, "Hit", a => log.Add("s:" + a));
        OManager.MessageRegister<int, string>(this, "Hit", (a, b) => log.Add("2:" + a + b));
        OManager.MessageRegister<int, int, int>(this, "Hit", (a, b, c) => log.Add("3:" + a + b + c));
        OManager.MessageRegister<int, int, int, int>(this, "Hit", (a, b, c, d) => log.Add("4:" + a + b + c + d));
        OManager.MessageRegister<int, int, int, int, int>(this, "Hit", (a, b, c, d, e) => log.Add("5:" + a + b + c + d + e));

        OManager.MessageCall(sender, "Hit");
        OManager.MessageCall(sender, "Hit", 7);
        OManager.MessageCall(sender, "Hit", 7, "x");
        OManager.MessageCall(sender, "Hit", 1, 2, 3);
        OManager.MessageCall(sender, "Hit", 1, 2, 3, 4);
        OManager.MessageCall(sender, "Hit", 1, 2, 3, 4, 5);
        OManager.MessageCall(sender, "Miss", 7);

        Assert.Equal(new[] { "0", "1:7", "2:7x", "3:123", "4:1234", "5:12345" }, log);
        Assert.Same(sender, seenSender);
        Assert.Null(OManager.CurrentSender);
    }

    [Fact]
    public void AccessListenersMayUnregisterAndRegisterDuringADispatch()
    {
        // first starts as null so its own lambda can name it when unregistering itself; late is
        // registered only from inside a dispatch.
        AManager.AllInOne<int> first = null, late = a => log.Add("late" + a);
        first = a => { log.Add("first" + a); AManager.MessageUnRegister(this, "Tick", first); };
        AManager.MessageRegister(this, "Tick", first);
        // Trace for value 1: first logs and removes itself; adder logs and registers late, but
        // late does not run in this same dispatch; nested logs and removes itself.
        AManager.MessageRegister<int>(this, "Tick", a => { log.Add("adder" + a); AManager.MessageRegister(this, "Tick", late); });
        // a listener that sends another message first, then unregisters itself from the outer one
        AManager.AllInOne<int> nested = null;
        // The inner call to "Other" happens mid-dispatch; the outer dispatch must still run the
        // rest of this listener, so "nested1" is logged and the unregister takes effect.
        nested = a => { AManager.MessageCall(this, "Other"); log.Add("nested" + a); AManager.MessageUnRegister(this, "Tick", nested); };
        AManager.MessageRegister(this, "Tick", nested);

        AManager.MessageCall(sender, "Tick", 1);
        // Only adder and the late listener it added are left for value 2, so the log gains
        // "adder2" then "late2", with late appearing once.
        AManager.MessageCall(sender, "Tick", 2);

        Assert.Equal(new[] { "first1", "adder1", "nested1", "adder2", "late2" }, log);
    }

    [Fact]
    public void ObvobexListenersMayUnregisterAndRegisterDuringADispatch()
    {
        OManager.AllInOne<int> first = null, late = a => log.Add("late" + a);
        first = a => { log.Add("first" + a); OManager.MessageUnRegister(this, "Tick", first); };
        OManager.MessageRegister(this, "Tick", first);
        OManager.MessageRegister<int>(this, "Tick", a => { log.Add("adder" + a); OManager.MessageRegister(this, "Tick", late); });
        OManager.AllInOne<int> nested = null;
        nested = a => { OManager.MessageCall(this, "Other"); log.Add("nested" + a); OManager.MessageUnRegister(this, "Tick", nested); };
        OManager.MessageRegister(this, "Tick", nested);

        OManager.MessageCall(sender, "Tick", 1);
        OManager.MessageCall(sender, "Tick", 2);

        Assert.Equal(new[] { "first1", "adder1", "nested1", "adder2", "late2" }, log);
    }

    /// <summary>
    /// A plain object whose OnClear counts how many times a clear hook ran.
    /// </summary>
    class Hook
    {
        public int cleared;
        public void OnClear() { cleared++; }
    }

    /// <summary>
    /// A MonoBehaviour version of the hook, so the test can destroy its Unity object before the
    /// clear happens.
    /// </summary>
    class HookComponent : UnityEngine.MonoBehaviour
    {
        public int cleared;
        public void OnClear() { cleared++; }
    }

    [Fact]
    public void ClearListenersDropsAllListenersAndRunsTheClearHooksOnce()
    {
        Hook kept = new Hook(), dropped = new Hook(), obvobex = new Hook();
        AManager.MessageRegister(this, "Ping", () => log.Add("access"));
        OManager.MessageRegister(this, "Pong", () => log.Add("obvobex"));
        AManager.OnClearListenersRegister(kept.OnClear);
        AManager.OnClearListenersRegister(dropped.OnClear);
        // The unregister method's name is spelled this way in the API; dropped is removed again
        // before any clear, so it must count 0.
        AManager.OnCLearListenersUnregister(dropped.OnClear);
        OManager.OnClearListenersRegister(obvobex.OnClear);
        // These hooks register another hook while a clear is running; the clear must finish
        // without error.
        AManager.OnClearListenersRegister(() => AManager.OnClearListenersRegister(new Hook().OnClear)); // registers while the clear runs
        OManager.OnClearListenersRegister(() => OManager.OnClearListenersRegister(new Hook().OnClear));
        var gone = new UnityEngine.GameObject("Gone").AddComponent<HookComponent>();
        OManager.OnClearListenersRegister(gone.OnClear);
        // Destroyed before the clear, so its OnClear must not be called and gone.cleared stays 0.
        UnityEngine.Object.DestroyImmediate(gone);

        OManager.ClearListeners();
        // Clearing twice still leaves kept at 1, so the ACCESS clear hooks do not run again on the
        // second clear; the Obvobex hook is only checked to have run at least once.
        OManager.ClearListeners();
        AManager.MessageCall(sender, "Ping");
        OManager.MessageCall(sender, "Pong");

        Assert.Empty(log);
        Assert.Equal(1, kept.cleared);
        Assert.Equal(0, dropped.cleared);
        Assert.True(obvobex.cleared > 0);
        Assert.Equal(0, gone.cleared);
    }

    /// <summary>
    /// Each bus runs its own listeners first and then passes the call to the other bus exactly
    /// once, without bouncing back, so the ACCESS call logs A0, O0 and the Obvobex call logs O0,
    /// A0.
    /// </summary>
    [Fact]
    public void CallsOfUpToTwoArgumentsReachTheOtherBusOnce()
    {
        AManager.MessageRegister(this, "Bridge", () => log.Add("A0"));
        OManager.MessageRegister(this, "Bridge", () => log.Add("O0"));
        AManager.MessageRegister<object>(this, "Bridge", a => log.Add("A1:" + a));
        OManager.MessageRegister<object>(this, "Bridge", a => log.Add("O1:" + a));
        AManager.MessageRegister<object, object>(this, "Bridge", (a, b) => log.Add("A2:" + a + b));
        OManager.MessageRegister<object, object>(this, "Bridge", (a, b) => log.Add("O2:" + a + b));
        AManager.MessageRegister<object, object, object>(this, "Bridge", (a, b, c) => log.Add("A3"));

        AManager.MessageCall(sender, "Bridge");
        OManager.MessageCall(sender, "Bridge");
        AManager.MessageCall<object>(sender, "Bridge", "a");
        OManager.MessageCall<object>(sender, "Bridge", "o");
        AManager.MessageCall<object, object>(sender, "Bridge", "a", "b");
        OManager.MessageCall<object, object>(sender, "Bridge", "o", "p");
        // Three arguments are not passed across: A3 never runs and nothing else is logged, so the
        // expected log ends at "A2:op".
        OManager.MessageCall<object, object, object>(sender, "Bridge", 1, 2, 3);

        Assert.Equal(new[] { "A0", "O0", "O0", "A0", "A1:a", "O1:a", "O1:o", "A1:o", "A2:ab", "O2:ab", "O2:op", "A2:op" }, log);
    }
}

/// <summary>
/// Both FSMs keep their states in static storage, and changes in one also appear in the other; the
/// constructor resets both.
/// </summary>
public class GuiFsmTests : PlayerTest
{
    /// <summary>
    /// The owner object passed with every state change.
    /// </summary>
    readonly object who = new object();
    readonly List<string> log = new List<string>();

    public GuiFsmTests()
    {
        OManager.ClearListeners();
        OFSM.GetActiveFSMStatesList(); // wakes both FSMs, so that ClearAllStates has states to clear
        // Turns off any states a previous test left active.
        OFSM.ClearAllStates();
    }

    [Fact]
    public void AccessFsmKeepsOneStatePerGroupAndTellsListeners()
    {
        // One listener gets a bool for SOUND_ON alone; the other gets the new state for either
        // member of the SOUND pair.
        AFSM.RegisterForStateChange(this, (bool on) => log.Add("SOUND_ON " + on), AState.SOUND_ON);
        AFSM.RegisterForStateChange(this, (AManager.AllInOne<AState>)(s => log.Add("state " + s)), AState.SOUND_ON, AState.SOUND_OFF);

        // MUSIC_ON is active but has no listener, so it adds nothing to the log.
        AFSM.SetStateActive(AState.MUSIC_ON, who);
        AFSM.SetStateActive(AState.SOUND_ON, who);
        AFSM.SetStateActive(AState.SOUND_ON, who); // already on: no messages
        // Extension form of SetStateActive. Switching SOUND_OFF on turns SOUND_ON off, which logs
        // "SOUND_ON False"; the state listener then receives only the newly active SOUND_OFF.
        AState.SOUND_OFF.SetActive(who);

        Assert.Equal(new[] { "SOUND_ON True", "state SOUND_ON", "SOUND_ON False", "state SOUND_OFF" }, log);
        Assert.True(AState.SOUND_OFF.IsActive());
        Assert.False(AState.SOUND_ON.IsActive());
        Assert.True(AState.MUSIC_ON.IsActive());
        Assert.Contains(AState.MUSIC_ON, AFSM.GetActiveFSMStatesList());
        // A null or empty list counts as a match. Otherwise one active entry is enough: SOUND_ON
        // is off but MUSIC_ON is on, so true; SOUND_ON and MUSIC_OFF are both off, so false.
        Assert.True(AFSM.IsAnyStateActive(null));
        Assert.True(AFSM.IsAnyStateActive(new AState[0]));
        Assert.True(AFSM.IsAnyStateActive(new[] { AState.SOUND_ON, AState.MUSIC_ON }));
        Assert.False(AFSM.IsAnyStateActive(new[] { AState.SOUND_ON, AState.MUSIC_OFF }));
        // mirrored by name into the Obvobex FSM
        Assert.True(OFSM.GetStateCondition(OState.SOUND_OFF));
        Assert.True(OFSM.GetStateCondition(OState.MUSIC_ON));
    }

    [Fact]
    public void ObvobexFsmKeepsOneStatePerGroupAndTellsListeners()
    {
        OFSM.RegisterForStateChange(this, (bool on) => log.Add("AIM_ON " + on), OState.AIM_ON);
        OFSM.RegisterForStateChange(this, (OManager.AllInOne<OState>)(s => log.Add("state " + s)), OState.AIM_ON, OState.AIM_OFF);
        // This ACCESS listener is notified through the mirror from the Obvobex FSM, and it always
        // logs after both Obvobex listeners.
        AFSM.RegisterForStateChange(this, (bool on) => log.Add("access AIM_ON " + on), AState.AIM_ON);

        OFSM.SetStateOn(OState.AIM_ON, who);
        // SHIP_MOVE is in a different group from AIM, so it logs nothing and stays active after
        // AIM_OFF.
        OFSM.SetStateOn(OState.SHIP_MOVE, who);
        OFSM.SetStateOn(OState.AIM_OFF, who);

        Assert.Equal(new[] { "AIM_ON True", "state AIM_ON", "access AIM_ON True", "AIM_ON False", "state AIM_OFF", "access AIM_ON False" }, log);
        Assert.False(OFSM.GetStateCondition(OState.AIM_ON));
        Assert.True(OFSM.IsAnyStateValid(null));
        Assert.True(OFSM.IsAnyStateValid(new[] { OState.AIM_ON, OState.SHIP_MOVE }));
        Assert.False(OFSM.IsAnyStateValid(new[] { OState.AIM_ON, OState.SHIP_STAY }));
        Assert.Contains(OState.AIM_OFF, OFSM.GetActiveFSMStatesList());
        Assert.Contains(OState.SHIP_MOVE, OFSM.GetActiveFSMStatesList());
        Assert.True(AState.AIM_OFF.IsActive());
        Assert.True(AState.SHIP_MOVE.IsActive());

        // Clears the states of both FSMs: the Obvobex AIM_OFF and the mirrored ACCESS SHIP_MOVE
        // both end up off.
        OFSM.ClearAllStates();
        Assert.False(OFSM.GetStateCondition(OState.AIM_OFF));
        Assert.False(AState.SHIP_MOVE.IsActive());
    }
}

public class AccessCommandTests : PlayerTest
{
    /// <summary>
    /// Request and reply command types. The requester field inherited from the base class links
    /// each reply to the waiter that asked.
    /// </summary>
    class Ask : BaseCommand<Ask> { public int n; }
    class Answer : BaseCommand<Answer> { public int n; }

    public AccessCommandTests()
    {
        OManager.ClearListeners();
    }

    [Fact]
    public void WaiterTakesTheAnswerMeantForItsRequest()
    {
        List<Ask> asked = new List<Ask>();
        object server = new object();
        // The server records each Ask as it arrives, so asked[0] comes from waiter and asked[1]
        // from other, in order of construction.
        BaseCommand<Ask>.AddListener(server, asked.Add);

        // Building a CommandWaiter sends its Ask right away, and the waiter stays in progress
        // until a matching Answer comes back.
        var waiter = new CommandWaiter<Ask, Answer>(new Ask { n = 21 });
        var other = new CommandWaiter<Ask, Answer>(new Ask { n = 5 });
        Assert.True(waiter.InProgress());

        // This reply carries other's requester, so only other finishes; waiter is unaffected.
        BaseCommand<Answer>.CmdCall(server, new Answer { requester = asked[1].requester, n = 10 });
        Assert.True(waiter.InProgress());
        Assert.False(other.InProgress());

        // Both the instance Call and the static CmdCall deliver replies. Of the two replies for
        // waiter, the first (42) is kept and the second (43) does not replace it.
        new Answer().Call(server, new Answer { requester = asked[0].requester, n = 42 });
        new Answer().Call(server, new Answer { requester = asked[0].requester, n = 43 });
        Assert.False(waiter.InProgress());
        Assert.Equal(42, waiter.GetData().n);
        Assert.Equal(10, other.GetData().n);

        BaseCommand<Ask>.RemoveListener(server, asked.Add);
        // After RemoveListener this new request reaches no listener, so asked still holds 2
        // entries.
        new CommandWaiter<Ask, Answer>(new Ask());
        Assert.Equal(2, asked.Count);
    }

    [Fact]
    public void WaiterIsAnsweredWithinItsOwnRequest()
    {
        object server = new object();
        // The server replies synchronously inside its listener, so the reply arrives before the
        // CommandWaiter constructor returns; the waiter must already accept it: 4 * 2 gives 8.
        BaseCommand<Ask>.AddListener(server, ask => BaseCommand<Answer>.CmdCall(server, new Answer { requester = ask.requester, n = ask.n * 2 }));

        var waiter = new CommandWaiter<Ask, Answer>(new Ask { n = 4 });

        Assert.False(waiter.InProgress());
        Assert.Equal(8, waiter.GetData().n);
    }
}
