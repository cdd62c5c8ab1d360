/*
 * Wraps Physics.Raycast with a hit result. In casts rayIn along its direction up to distanceIn, on
 * the layers in layerMaskIn, and stores the boolean in result. It copies the hit and the inputs to
 * outputs, then branches: the default trigger fires on a hit and FALSE on a miss.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescriptionAttribute(
        "Physics.Raycast()\r\n\r\n" +
        "Input parameters:\r\n" +
        " - ray (Ray)\r\n" +
        " - distance (Single)\r\n" +
        " - layerMask (Int32)\r\n\r\n" +
        "Output parameters:\r\n" +
        " - ray (Ray)\r\n" +
        " - hitInfo (RaycastHit)\r\n" +
        " - distance (Single)\r\n" +
        " - layerMask (Int32)\r\n" +
        " - result (Boolean)\r\n"
    )]
    [VisualLogicBlockAttribute("Raycast", "UnityEngine/Physics", ParentName = "Physics Do")]
    public class PhysicsRaycastDo11 : LogicBlock
    {
        [Parameter(VariableType.In, typeof(Ray), Name = "ray")]
        public Variable rayIn;

        [Parameter(VariableType.Out, typeof(Ray), Name = "ray")]
        public Variable rayOut;

        [Parameter(VariableType.Out, typeof(RaycastHit), Name = "hitInfo")]
        public Variable hitInfoOut;

        [Parameter(VariableType.In, typeof(float), Name = "distance")]
        public Variable distanceIn;

        [Parameter(VariableType.Out, typeof(float), Name = "distance")]
        public Variable distanceOut;

        [Parameter(VariableType.In, typeof(int), Name = "layerMask")]
        public Variable layerMaskIn;

        [Parameter(VariableType.Out, typeof(int), Name = "layerMask")]
        public Variable layerMaskOut;

        [Parameter(VariableType.Out, typeof(bool), Name = "result")]
        public Variable result;

        public PhysicsRaycastDo11()
        {
        }
        public override void OnInitializeDefaultData()
        {
            // Only TRUE and FALSE are registered here, with no Exit. The no-argument
            // ActivateTrigger in In is the call the hit path uses.
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
        }

        [EntryTrigger()]
        public void In()
        {
			RaycastHit hitInfoLocal;
			// Outputs are written before branching, so both paths see them. hitInfoOut is written
			// on a miss too, when it holds no collider, so only the TRUE path should rely on it. A
			// layerMask of 1 << 8 = 256 tests only layer 8.
			result.Value = UnityEngine.Physics.Raycast((Ray)rayIn.Value, out hitInfoLocal, (float)distanceIn.Value, (int)layerMaskIn.Value);
									rayOut.Value = rayIn.Value;
									hitInfoOut.Value = hitInfoLocal;
									distanceOut.Value = distanceIn.Value;
									layerMaskOut.Value = layerMaskIn.Value;
			if((bool)result.Value)
			{
				ActivateTrigger();
			}
			else
			{
				// A miss, or a hit beyond distanceIn, leads here by name; the result output
				// already holds false.
				ActivateTrigger("FALSE");
			}
        }
    }
}
