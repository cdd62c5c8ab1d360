/*
 * Wraps Physics.OverlapSphere. In collects the colliders touching a sphere centred at positionIn
 * with radius radiusIn, on the layers in layerMaskIn, and stores the Collider[] in result. It then
 * echoes each input to its output and fires the default output and the custom triggers.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockAttribute("OverlapSphere", "UnityEngine/Physics", ParentName = "Physics Do")]
    [VisualLogicBlockDescriptionAttribute(
        "Physics.OverlapSphere()\r\n\r\n" +
        "Input parameters:\r\n" +
        " - position (Vector3)\r\n" +
        " - radius (Single)\r\n" +
        " - layerMask (Int32)\r\n\r\n" +
        "Output parameters:\r\n" +
        " - position (Vector3)\r\n" +
        " - radius (Single)\r\n" +
        " - layerMask (Int32)\r\n" +
        " - result (Collider[])\r\n"
    )]
    public class PhysicsOverlapSphereDo : LogicBlock
    {
        [Parameter(VariableType.In, typeof(Vector3), Name = "position")]
        public Variable positionIn;

        [Parameter(VariableType.Out, typeof(Vector3), Name = "position")]
        public Variable positionOut;

        [Parameter(VariableType.In, typeof(float), Name = "radius")]
        public Variable radiusIn;

        [Parameter(VariableType.Out, typeof(float), Name = "radius")]
        public Variable radiusOut;

        [Parameter(VariableType.In, typeof(int), Name = "layerMask")]
        public Variable layerMaskIn;

        [Parameter(VariableType.Out, typeof(int), Name = "layerMask")]
        public Variable layerMaskOut;

        [Parameter(VariableType.Out, typeof(Collider[]), Name = "result")]
        public Variable result;

        public PhysicsOverlapSphereDo()
        {
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger()]
        public void In()
        {
			// Each input is unboxed to its exact type, so radiusIn must hold a float; a boxed
			// double 2.0 throws InvalidCastException. layerMask is a bit field: 1 << 8 = 256 keeps
			// only colliders on layer 8, while -1 keeps all layers.
			result.Value = UnityEngine.Physics.OverlapSphere((Vector3)positionIn.Value, (float)radiusIn.Value, (int)layerMaskIn.Value);
									// Inputs are echoed only after the query returns, so a
									// throwing cast leaves every output unchanged.
									positionOut.Value = positionIn.Value;
									radiusOut.Value = radiusIn.Value;
									layerMaskOut.Value = layerMaskIn.Value;
			ActivateTrigger();
            ActivateCustomTriggers();
        }

        /// <summary>
        /// Returning true opts the block into custom triggers, which In fires after the default
        /// output.
        /// </summary>
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
