/*
 * Runs one visual-logic graph on its GameObject. The graph is XML, in the `graph` field:
 *
 * <graph>
 *   <block id="dist" type="Obvobex.Vizio.UnityEngineBlocks.Vector3DistanceDo">   a block, by CLR type name
 *     <pin name="aIn">1,2,3</pin>                 a constant on a pin (the Variable field's name), read as the
 *                                                 pin's Parameter type: number, bool, enum name(s), string, type name, or
 *                                                 comma-separated floats for Vector2/3/4, Quaternion, Color, Rect
 *     <pin name="bIn" type="UnityEngine.Vector3">0,0,1</pin>  type= for a pin without Parameter, or another type
 *     <pin name="RigidbodyIn" ref="0"/>           the scene object at that index of `references`
 *     <pin name="bIn" from="other.result"/>       a data link: the pin reads the other block's pin
 *     <trigger name="Exit" to="log.In"/>          a trigger link: an output trigger (custom ones are custom0,
 *                                                 custom1 ...) runs an [EntryTrigger] method of another block
 *   </block>
 *   <on event="OnCollisionEnter" to="hit.In" args="hit.CollisionIn"/>  a Unity message (MonoBehaviourEventType)
 *                                                 starts an entry; its arguments go to the named pins, in order
 *   <on message="ANCHOR/ON DRAG" to="drag.In" args="drag.valueIn"/>    a MessageManager message does the same
 *   <fsm group="Mode"><state name="Idle"/><state name="Run"/></fsm>     a state group, its first state current
 *   <on state="Run" to="run.In"/>                 entering the state (seen at Update) starts an entry
 * </graph>
 *
 * A block that throws, or reads an empty or wrong-typed pin, goes to BrokenBlocks and the chain after
 * it stops; the graph goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Obvobex.Vizio.Runtime;
using UnityEngine;

public class VizioComponent : MonoBehaviour
{
    public string graph;
    public UnityEngine.Object[] references;

    /// <summary>
    /// Every component currently enabled, whatever its graph: OnEnable adds it and OnDisable
    /// removes it.
    /// </summary>
    internal static readonly List<VizioComponent> enabledGraphs = new List<VizioComponent>();

    private class Entry
    {
        public MonoBehaviourEventType? eventType;
        public string message;
        public string state;
        public LogicBlock block;
        public MethodInfo method;
        public Variable[] args;
    }

    private class Listener
    {
        public MonoBehaviourEventType eventType;
        public LogicBlock block;
        public MethodInfo method;
    }

    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Limit on nested calls to Run; a deeper call is refused and reported instead of being run.
    /// </summary>
    private const int MaxDepth = 200;

    private readonly Dictionary<string, LogicBlock> blocks = new Dictionary<string, LogicBlock>();
    private readonly List<Entry> entries = new List<Entry>();
    private readonly List<Listener> listeners = new List<Listener>();
    private readonly List<FsmGroup> groups = new List<FsmGroup>();
    /// <summary>
    /// Number of Run calls in progress on this component; Run raises it before invoking a block and
    /// lowers it in a finally.
    /// </summary>
    private int depth;

    void Awake()
    {
        // Without a graph the component has no blocks, entries or states, and every Unity message
        // finds nothing to run.
        if (string.IsNullOrEmpty(graph))
            return;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(graph);
        XmlNodeList blockNodes = doc.DocumentElement.SelectNodes("block");
        // First pass: create every block before any pin or trigger is read, so a link may name a
        // block declared later in the XML. A repeated id replaces the earlier block.
        foreach (XmlElement node in blockNodes)
        {
            Type type = typeof(VizioComponent).Assembly.GetType(node.GetAttribute("type"));
            if (type == null || !typeof(LogicBlock).IsAssignableFrom(type))
            {
                BrokenBlocks.Add(null, "no block type " + node.GetAttribute("type"));
                continue;
            }
            blocks[node.GetAttribute("id")] = CreateBlock(type);
        }
        // Second pass: wire pins and triggers. Blocks whose type failed in the first pass are
        // absent from the dictionary and are skipped.
        foreach (XmlElement node in blockNodes)
        {
            LogicBlock block;
            if (!blocks.TryGetValue(node.GetAttribute("id"), out block))
                continue;
            foreach (XmlElement pin in node.SelectNodes("pin"))
            {
                // Any failure on one pin (unknown field, unknown source block, bad ref index,
                // unparsable text) is reported for that pin only; the other pins still load.
                try
                {
                    Variable variable = Pin(block, pin.GetAttribute("name"));
                    if (pin.HasAttribute("from"))
                        variable.source = Pin(pin.GetAttribute("from"));
                    else if (pin.HasAttribute("ref"))
                        variable.Value = references[int.Parse(pin.GetAttribute("ref"))];
                    else
                        variable.Value = Parse(pin.InnerText, pin.HasAttribute("type") ? FindType(pin.GetAttribute("type")) : variable.type);
                }
                catch (Exception e)
                {
                    BrokenBlocks.Add(block, "pin " + pin.GetAttribute("name") + ": " + e.Message);
                }
            }
            foreach (XmlElement link in node.SelectNodes("trigger"))
            {
                string name = link.GetAttribute("name");
                int custom;
                // "custom" is six characters, so "custom2" yields index 2, and custom triggers are
                // added until there are three, making index 2 exist before FindTrigger looks it
                // up.
                if (block.GetUseCustomTriggers() && name.StartsWith("custom") && int.TryParse(name.Substring(6), out custom))
                    while (block.customTriggers.Count <= custom)
                        block.AddCustomTrigger();
                LogicBlock.Trigger trigger = block.FindTrigger(name);
                LogicBlock target;
                MethodInfo method = EntryMethod(link.GetAttribute("to"), out target);
                if (trigger == null || method == null)
                    BrokenBlocks.Add(block, "no trigger link " + name + " to " + link.GetAttribute("to"));
                else
                    trigger.targets.Add(new KeyValuePair<LogicBlock, MethodInfo>(target, method));
            }
        }
        // State ids are numbered across all groups: for two groups with Idle, Run and then Open,
        // the ids are 0, 1 and 2. A group takes its first listed state as current.
        foreach (XmlElement node in doc.DocumentElement.SelectNodes("fsm"))
        {
            FsmGroup group = new FsmGroup { name = node.GetAttribute("group") };
            foreach (XmlElement state in node.SelectNodes("state"))
                group.states.Add(new FsmState { name = state.GetAttribute("name"), id = groups.Sum(g => g.states.Count) + group.states.Count });
            group.currentStateName = group.states[0].name;
            group.currentStateId = group.states[0].id;
            groups.Add(group);
        }
        foreach (XmlElement node in doc.DocumentElement.SelectNodes("on"))
        {
            Entry entry = new Entry { message = node.GetAttribute("message"), state = node.GetAttribute("state") };
            if (node.HasAttribute("event"))
                entry.eventType = (MonoBehaviourEventType)Enum.Parse(typeof(MonoBehaviourEventType), node.GetAttribute("event"));
            entry.method = EntryMethod(node.GetAttribute("to"), out entry.block);
            // Argument pins are separated by spaces; on a matching event or message the first
            // argument goes to the first pin, and so on.
            entry.args = node.GetAttribute("args").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Pin).ToArray();
            if (entry.method == null)
                BrokenBlocks.Add(null, "no entry trigger " + node.GetAttribute("to"));
            else
                entries.Add(entry);
        }
    }

    /// <summary>
    /// Gives each Variable field of the new block its own Variable, before OnInitializeDefaultData
    /// runs, so default data can be written into the pins.
    /// </summary>
    private LogicBlock CreateBlock(Type type)
    {
        LogicBlock block = (LogicBlock)Activator.CreateInstance(type);
        block.Component = this;
        foreach (FieldInfo field in type.GetFields(Members).Where(f => f.FieldType == typeof(Variable)))
        {
            Variable variable = new Variable();
            ParameterAttribute parameter = field.GetCustomAttribute<ParameterAttribute>();
            if (parameter != null)
                variable.type = parameter.Type;
            ParameterEventsAttribute events = field.GetCustomAttribute<ParameterEventsAttribute>();
            // The getter named by the attribute is bound to this block instance, so reading the
            // pin calls back into its own block.
            if (events != null)
                variable.onGetValue = (Action<VariableEventArgs>)Delegate.CreateDelegate(typeof(Action<VariableEventArgs>), block, events.OnGetValueDelegate);
            field.SetValue(block, variable);
        }
        // Each [MonoBehaviourEvent] method becomes a listener, which Event calls directly with the
        // event's arguments, apart from any <on> entry.
        foreach (MethodInfo method in type.GetMethods(Members))
            foreach (MonoBehaviourEventAttribute e in method.GetCustomAttributes<MonoBehaviourEventAttribute>())
                listeners.Add(new Listener { eventType = e.EventType, block = block, method = method });
        block.OnInitializeDefaultData();
        return block;
    }

    /// <summary>"block.field": a pin of a block of this graph.</summary>
    private Variable Pin(string path)
    {
        // At most two parts: "a.b.c" names field "b.c" of block "a". An unknown block id or a path
        // without a dot throws.
        string[] parts = path.Split(new[] { '.' }, 2);
        return Pin(blocks[parts[0]], parts[1]);
    }

    private static Variable Pin(LogicBlock block, string field)
    {
        FieldInfo info = block.GetType().GetField(field, Members);
        if (info == null || info.FieldType != typeof(Variable))
            throw new MissingFieldException(block.GetType().Name, field);
        return (Variable)info.GetValue(block);
    }

    /// <summary>"block.Method": an [EntryTrigger] method of a block of this graph, or null.</summary>
    private MethodInfo EntryMethod(string path, out LogicBlock block)
    {
        string[] parts = path.Split(new[] { '.' }, 2);
        block = null;
        // Null when the path has no dot, names no block of this graph, or names a method that
        // takes parameters or lacks [EntryTrigger].
        if (parts.Length < 2 || !blocks.TryGetValue(parts[0], out block))
            return null;
        MethodInfo method = block.GetType().GetMethod(parts[1], Members, null, Type.EmptyTypes, null);
        return method != null && method.IsDefined(typeof(EntryTriggerAttribute)) ? method : null;
    }

    private static Type FindType(string name)
    {
        // Searched in this assembly, then UnityEngine's; the last lookup throws when the name is
        // still unknown, so a bad type= attribute fails its pin.
        return typeof(VizioComponent).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType(name) ?? Type.GetType(name, true);
    }

    /// <summary>
    /// Order matters: strings and untyped pins keep the raw text. Enums accept names such as "A,
    /// B". Numbers and bools use the invariant culture, so "0.5" is read the same in every locale.
    /// </summary>
    private static object Parse(string text, Type type)
    {
        if (type == null || type == typeof(string) || type == typeof(object))
            return text;
        if (type == typeof(Type))
            return FindType(text);
        if (type.IsEnum)
            return Enum.Parse(type, text);
        if (typeof(IConvertible).IsAssignableFrom(type))
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        // Remaining types are built from their float constructor: "1,2,3" for Vector3 calls new
        // Vector3(1f, 2f, 3f), and "0,0,1,1" for Rect gives x, y, width and height.
        return Activator.CreateInstance(type, text.Split(',').Select(s => (object)float.Parse(s, CultureInfo.InvariantCulture)).ToArray());
    }

    /// <summary>Runs an entry of a block; a throw sends the block to BrokenBlocks and ends that chain.</summary>
    internal void Run(LogicBlock block, MethodInfo method, object[] args)
    {
        // A trigger chain that loops back on itself stops here after MaxDepth nested calls,
        // instead of overflowing the stack.
        if (depth >= MaxDepth)
        {
            BrokenBlocks.Add(block, "the trigger chain is deeper than " + MaxDepth + " blocks");
            return;
        }
        depth++;
        try
        {
            // DoNotWrapExceptions lets the catch see the block's own exception rather than a
            // TargetInvocationException, so its type and message are reported.
            method.Invoke(block, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        catch (Exception e)
        {
            BrokenBlocks.Add(block, e.GetType().Name + ": " + e.Message);
        }
        finally
        {
            depth--;
        }
    }

    private void Begin(Entry entry, object[] args)
    {
        // Only as many values as both sides have are copied; extra arguments are dropped and extra
        // pins keep their previous values.
        for (int i = 0; i < entry.args.Length && i < args.Length; i++)
            entry.args[i].Value = args[i];
        // Entry methods take no parameters (EntryMethod only accepts parameterless ones), hence
        // null arguments.
        Run(entry.block, entry.method, null);
    }

    internal void OnMessage(string msg, object[] args)
    {
        // Iterates a copy, so a change to the list while blocks run does not break the loop. A
        // null argument array is treated as empty.
        foreach (Entry entry in entries.ToList())
            if (entry.message == msg)
                Begin(entry, args ?? new object[0]);
    }

    private void Event(MonoBehaviourEventType eventType, params object[] args)
    {
        // Listeners run before entries. The whole argument array is passed as the method's single
        // argument.
        foreach (Listener listener in listeners.ToList())
            if (listener.eventType == eventType)
                Run(listener.block, listener.method, new object[] { args });
        foreach (Entry entry in entries.ToList())
            if (entry.eventType == eventType)
                Begin(entry, args);
    }

    public bool FSMContainsState(string state)
    {
        return GetGroupForState(state) != null;
    }

    public FsmGroup GetGroupForState(string state)
    {
        return groups.Find(g => g.states.Exists(s => s.name == state));
    }

    public int FSMGetStateId(string state)
    {
        FsmGroup group = GetGroupForState(state);
        // Returns -1 when no group has the state; if several groups share a name, the first group
        // found decides.
        return group == null ? -1 : group.states.Find(s => s.name == state).id;
    }

    void Start()
    {
        Event(MonoBehaviourEventType.Start);
    }

    void OnEnable()
    {
        enabledGraphs.Add(this);
        Event(MonoBehaviourEventType.OnEnable);
    }

    void OnDisable()
    {
        enabledGraphs.Remove(this);
        Event(MonoBehaviourEventType.OnDisable);
    }

    void Update()
    {
        // A group whose current state changed since the last Update starts that state's entries
        // once, before this frame's Update event; repeated frames in the same state start nothing.
        foreach (FsmGroup group in groups)
        {
            if (group.currentStateName == group.enteredStateName)
                continue;
            // Recorded before the entries run, so a state change made by those entries is picked
            // up on the next Update.
            group.enteredStateName = group.currentStateName;
            foreach (Entry entry in entries.ToList())
                if (entry.state == group.currentStateName)
                    Begin(entry, new object[0]);
        }
        Event(MonoBehaviourEventType.Update);
    }

    void FixedUpdate() { Event(MonoBehaviourEventType.FixedUpdate); }

    void LateUpdate() { Event(MonoBehaviourEventType.LateUpdate); }

    void OnGUI() { Event(MonoBehaviourEventType.OnGUI); }

    void OnCollisionEnter(Collision collision) { Event(MonoBehaviourEventType.OnCollisionEnter, collision); }

    void OnCollisionStay(Collision collision) { Event(MonoBehaviourEventType.OnCollisionStay, collision); }

    void OnCollisionExit(Collision collision) { Event(MonoBehaviourEventType.OnCollisionExit, collision); }

    void OnTriggerEnter(Collider other) { Event(MonoBehaviourEventType.OnTriggerEnter, other); }

    void OnTriggerStay(Collider other) { Event(MonoBehaviourEventType.OnTriggerStay, other); }

    void OnTriggerExit(Collider other) { Event(MonoBehaviourEventType.OnTriggerExit, other); }

    void OnDestroy()
    {
        // Entries and listeners for OnDestroy run first, while the blocks are still intact; then
        // each block is destroyed.
        Event(MonoBehaviourEventType.OnDestroy);
        foreach (LogicBlock block in blocks.Values)
        {
            // Each block gets its own try, so one block that throws does not keep the others from
            // being destroyed.
            try
            {
                block.OnDestroy();
            }
            catch (Exception e)
            {
                BrokenBlocks.Add(block, e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
