/*
 * The attributes through which a block tells the runtime (and the tool's library menu) what it is:
 * its menu entry and tooltip, its pins, the getter of an output pin, its entry triggers and the
 * Unity messages it listens to.
 */
using System;

namespace Obvobex.Vizio.Runtime
{
    /// <summary>The block's entry in the tool's library menu.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class VisualLogicBlockAttribute : Attribute
    {
        public string Name;
        public string Category;
        public string ParentName;

        public VisualLogicBlockAttribute(string name) { Name = name; }

        public VisualLogicBlockAttribute(string name, string category) { Name = name; Category = category; }
    }

    /// <summary>The block's tooltip in the tool.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class VisualLogicBlockDescriptionAttribute : Attribute
    {
        public string Description;

        public VisualLogicBlockDescriptionAttribute(string description) { Description = description; }
    }

    /// <summary>Which way a pin points, as the tool draws it.</summary>
    public enum VariableType
    {
        Input,
        Output,
        In,
        Out,
        Variable,
        Result,
        InControl,
        OutControl
    }

    /// <summary>A pin: a Variable field shown on the block, with the type of value it holds.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ParameterAttribute : Attribute
    {
        public VariableType VariableType;
        public Type Type;
        public string Name;

        public ParameterAttribute(VariableType variableType, Type type) { VariableType = variableType; Type = type; }
    }

    /// <summary>Names the block method that computes an output pin each time the pin is read.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ParameterEventsAttribute : Attribute
    {
        public string OnGetValueDelegate;
    }

    /// <summary>A method that an input trigger pin runs; a block may have several.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EntryTriggerAttribute : Attribute
    {
    }

    /// <summary>The Unity messages that the graph's VizioComponent forwards to its blocks.</summary>
    public enum MonoBehaviourEventType
    {
        Start,
        OnEnable,
        OnDisable,
        Update,
        FixedUpdate,
        LateUpdate,
        OnGUI,
        OnDestroy,
        OnCollisionEnter,
        OnCollisionStay,
        OnCollisionExit,
        OnTriggerEnter,
        OnTriggerStay,
        OnTriggerExit
    }

    /// <summary>A block method, void (params object[] data), called when the message reaches the graph.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoBehaviourEventAttribute : Attribute
    {
        public MonoBehaviourEventType EventType;

        public MonoBehaviourEventAttribute(MonoBehaviourEventType eventType) { EventType = eventType; }
    }
}
