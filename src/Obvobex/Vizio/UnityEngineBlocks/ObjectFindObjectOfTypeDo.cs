/*
 * Wraps Object.FindObjectOfType as a visual logic block. When the entry trigger fires, In looks up
 * one loaded object of the Type held in typeIn and stores it in result. It then copies that Type
 * to typeOut and fires the default output followed by any custom triggers.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockAttribute("FindObjectOfType", "UnityEngine/Object", ParentName = "Object Do")]
    [VisualLogicBlockDescriptionAttribute(
        "Object.FindObjectOfType()\r\n\r\n" +
        "Input parameters:\r\n" +
        " - type (Type)\r\n\r\n" +
        "Output parameters:\r\n" +
        " - type (Type)\r\n" +
        " - result (Object)\r\n"
    )]
    public class ObjectFindObjectOfTypeDo : LogicBlock
    {
        [Parameter(VariableType.In, typeof(System.Type), Name = "type")]
        public Variable typeIn;

        [Parameter(VariableType.Out, typeof(System.Type), Name = "type")]
        public Variable typeOut;

        public Variable result;

        public ObjectFindObjectOfTypeDo()
        {
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger()]
        public void In()
        {
			// The cast requires typeIn to hold a System.Type or null. Any other value throws
			// InvalidCastException before result or typeOut is written and before any trigger
			// fires.
			result.Value = UnityEngine.Object.FindObjectOfType((System.Type)typeIn.Value);
			typeOut.Value = typeIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
