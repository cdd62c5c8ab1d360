/*
 * Wraps the one-argument Object.Instantiate. In clones originalIn with no position or rotation
 * given and stores the clone in result. It passes the original through to originalOut, then fires
 * the default output and the custom triggers.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockAttribute("Instantiate", "UnityEngine/Object", ParentName = "Object Do")]
    [VisualLogicBlockDescriptionAttribute(
        "Object.Instantiate()\r\n\r\n" +
        "Input parameters:\r\n" +
        " - original (Object)\r\n\r\n" +
        "Output parameters:\r\n" +
        " - original (Object)\r\n" +
        " - result (Object)\r\n"
    )]
    public class ObjectInstantiateDo1 : LogicBlock
    {
        public Variable originalIn;
        public Variable originalOut;
        public Variable result;

        public ObjectInstantiateDo1()
        {
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger()]
        public void In()
        {
			// The direct cast accepts null or any UnityEngine.Object. A value of another type
			// throws InvalidCastException before originalOut is updated or any trigger fires.
			result.Value = UnityEngine.Object.Instantiate((UnityEngine.Object)originalIn.Value);
									originalOut.Value = originalIn.Value;
			ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
