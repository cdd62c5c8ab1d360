/*
 * Wraps the three-argument Object.Instantiate. In clones originalIn at positionIn with rotationIn
 * and stores the clone in result. It copies all three inputs to their matching outputs so later
 * blocks can reuse them, then fires the default output and the custom triggers.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockAttribute("Instantiate", "UnityEngine/Object", ParentName = "Object Do")]
    [VisualLogicBlockDescriptionAttribute(
        "Object.Instantiate()\r\n\r\n" +
        "Input parameters:\r\n" +
        " - original (Object)\r\n" +
        " - position (Vector3)\r\n" +
        " - rotation (Quaternion)\r\n\r\n" +
        "Output parameters:\r\n" +
        " - original (Object)\r\n" +
        " - position (Vector3)\r\n" +
        " - rotation (Quaternion)\r\n" +
        " - result (Object)\r\n"
    )]
    public class ObjectInstantiateDo : LogicBlock
    {
        public Variable originalIn;
        public Variable originalOut;

        [Parameter(VariableType.In, typeof(Vector3), Name = "position")]
        public Variable positionIn;

        [Parameter(VariableType.Out, typeof(Vector3), Name = "position")]
        public Variable positionOut;

        [Parameter(VariableType.In, typeof(Quaternion), Name = "rotation")]
        public Variable rotationIn;

        [Parameter(VariableType.Out, typeof(Quaternion), Name = "rotation")]
        public Variable rotationOut;

        public Variable result;

        public ObjectInstantiateDo()
        {
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger()]
        public void In()
        {
			// Position and rotation are unboxed. A null value throws NullReferenceException, and a
			// differently typed one (for example a boxed Vector2 in positionIn) throws
			// InvalidCastException, before any output is written.
			result.Value = UnityEngine.Object.Instantiate((UnityEngine.Object)originalIn.Value, (Vector3)positionIn.Value, (Quaternion)rotationIn.Value);
									// The inputs are copied only after Instantiate returns, so the
									// outputs keep their earlier values if the call throws.
									originalOut.Value = originalIn.Value;
									positionOut.Value = positionIn.Value;
									rotationOut.Value = rotationIn.Value;
			ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
