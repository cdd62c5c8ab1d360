/*
 * The base of every visual-logic block. A VizioComponent creates the block from its graph, fills its
 * pins, calls OnInitializeDefaultData to register its output trigger pins and links them to entry
 * triggers of other blocks. ActivateTrigger runs the blocks linked to an output before it returns.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Obvobex.Vizio.Runtime
{
    public abstract class LogicBlock
    {
        /// <summary>An output trigger pin and the entry triggers linked to it.</summary>
        internal class Trigger
        {
            public string name;
            public readonly List<KeyValuePair<LogicBlock, MethodInfo>> targets = new List<KeyValuePair<LogicBlock, MethodInfo>>();
        }

        /// <summary>The graph's host.</summary>
        public VizioComponent Component;

        internal readonly List<Trigger> outputTriggers = new List<Trigger>();
        internal readonly List<Trigger> customTriggers = new List<Trigger>();

        public virtual void OnInitializeDefaultData()
        {
        }

        /// <summary>True lets the designer add custom output triggers beside the registered ones.</summary>
        public virtual bool GetUseCustomTriggers()
        {
            return false;
        }

        /// <summary>Called when the graph's VizioComponent is destroyed.</summary>
        public virtual void OnDestroy()
        {
        }

        protected void RegisterOutputTrigger(string name)
        {
            outputTriggers.Add(new Trigger { name = name });
        }

        protected internal void AddCustomTrigger()
        {
            customTriggers.Add(new Trigger { name = "custom" + customTriggers.Count });
        }

        internal Trigger FindTrigger(string name)
        {
            return outputTriggers.Find(t => t.name == name) ?? customTriggers.Find(t => t.name == name);
        }

        /// <summary>Fires the first output trigger, the success path.</summary>
        protected void ActivateTrigger()
        {
            ActivateTrigger(0);
        }

        protected void ActivateTrigger(string name)
        {
            Fire(FindTrigger(name) ?? throw new KeyNotFoundException("no output trigger " + name));
        }

        protected void ActivateTrigger(int index)
        {
            Fire(outputTriggers[index]);
        }

        protected void ActivateCustomTriggers()
        {
            foreach (Trigger trigger in customTriggers)
                Fire(trigger);
        }

        private void Fire(Trigger trigger)
        {
            foreach (KeyValuePair<LogicBlock, MethodInfo> target in trigger.targets)
                Component.Run(target.Key, target.Value, null);
        }

        /// <summary>
        /// Bracket a block's triggers that must run inside its own call, as a GUI layout group does.
        /// Triggers always run inline here, so there is nothing to switch.
        /// </summary>
        protected void StackOff()
        {
        }

        protected void StackOn()
        {
        }
    }
}
