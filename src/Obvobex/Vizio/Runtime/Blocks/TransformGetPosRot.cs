/*
 * Copies a Transform's world-space position and rotation, as both a quaternion and Euler angles,
 * to outputs when triggered, then fires Done and the custom triggers.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.Runtime.Blocks
{
    /// <summary>
    /// Get Transform position and rotation
    /// </summary>
    [VisualLogicBlock("Get Pos Rot", Category = "Get Variables", ParentName = "Transform")]
    public class TransformGetPosRot : LogicBlock
    {
        [Parameter(VariableType.InControl, typeof(Transform), Name = "Target Transform")]
        public Variable variableIn;

        [Parameter(VariableType.OutControl, typeof(Vector3), Name = "position")]
        public Variable positionOut;
        [Parameter(VariableType.OutControl, typeof(Quaternion), Name = "rotation")]
        public Variable rotationOut;
        [Parameter(VariableType.OutControl, typeof(Vector3), Name = "rotation euler")]
        public Variable rotationEulerOut;

        [EntryTrigger]
        public void Get()
        {
            // As in the JoystickCs getter, a null input goes to BrokenBlocks and no trigger fires.
            if (variableIn.Value == null)
            {
                BrokenBlocks.Add(this, "In value is NULL");
                return;
            }

            Transform obj = (Transform)variableIn.Value;
            positionOut.Value = obj.position;
            rotationOut.Value = obj.rotation;
            // eulerAngles gives degrees in the 0 to 360 range, so a tilt of -10 degrees shows as
            // 350.
            rotationEulerOut.Value = obj.rotation.eulerAngles;


            // All outputs are written before the triggers fire.
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Done");
            AddCustomTrigger();
        }
    }
}
