/*
 * Wraps Object.FindSceneObjectsOfType as a block. In runs the query with the Type from typeIn and
 * puts the returned Object[] in result. It passes the Type through to typeOut, then fires the
 * default output and the custom triggers that GetUseCustomTriggers enables.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescriptionAttribute(
        "Object.FindSceneObjectsOfType()\r\n\r\n" +
        "Input parameters:\r\n" +
        " - type (Type)\r\n\r\n" +
        "Output parameters:\r\n" +
        " - type (Type)\r\n" +
        " - result (Object[])\r\n"
    )]
    [VisualLogicBlockAttribute("FindSceneObjectsOfType", "UnityEngine/Object", ParentName = "Object Do")]
    public class ObjectFindSceneObjectsOfTypeDo : LogicBlock
    {
        [Parameter(VariableType.In, typeof(System.Type), Name = "type")]
        public Variable typeIn;

        [Parameter(VariableType.Out, typeof(System.Type), Name = "type")]
        public Variable typeOut;

        [Parameter(VariableType.Out, typeof(UnityEngine.Object[]), Name = "result")]
        public Variable result;

        public ObjectFindSceneObjectsOfTypeDo()
        {
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger()]
        public void In()
        {
			// If typeIn holds something other than a System.Type, the cast throws, so neither
			// output is set and no trigger fires.
			result.Value = UnityEngine.Object.FindSceneObjectsOfType((System.Type)typeIn.Value);
			typeOut.Value = typeIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        /// <summary>
        /// Returning true opts this block into custom triggers, which In fires after the default
        /// output.
        /// </summary>
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
