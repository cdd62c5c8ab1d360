/*
 * A pin's value. An input linked to another block's output reads that output; an output with a
 * getter (ParameterEvents) computes its value each time it is read; any other pin holds what was
 * last stored in it, or the constant the graph gave it, or null while empty.
 */
using System;

namespace Obvobex.Vizio.Runtime
{
    public class VariableEventArgs : EventArgs
    {
        public object variableValue;
    }

    public class Variable
    {
        /// <summary>The type named by the pin's Parameter attribute; null for a pin without one.</summary>
        internal Type type;
        /// <summary>The output this input is linked to, if any.</summary>
        internal Variable source;
        internal Action<VariableEventArgs> onGetValue;

        private object value;

        public object Value
        {
            get
            {
                if (source != null)
                    return source.Value;
                if (onGetValue != null)
                {
                    VariableEventArgs args = new VariableEventArgs();
                    onGetValue(args);
                    return args.variableValue;
                }
                return value;
            }
            set { this.value = value; }
        }
    }
}
