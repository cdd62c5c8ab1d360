/*
 * Copies a snapshot of a JoystickCs's touch state to output variables when triggered, then fires
 * Done and the custom triggers. The values are not refreshed until the trigger runs again.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.Runtime.Blocks
{
    /// <summary>
    /// Get JoystickCs data
    /// </summary>
    [VisualLogicBlock("Get Value", Category = "Get Variables", ParentName = "JoystickCs")]
    public class JoystickCsGetterSmartBlock : LogicBlock
    {
        [Parameter(VariableType.InControl, typeof(JoystickCs), Name = "Target JoystickCs")]
        public Variable variableIn;

        [Parameter(VariableType.OutControl, typeof(int), Name = "tapCount")]
        public Variable tapCountOut;
        /// <summary>Is finger currently held down?</summary>
        [Parameter(VariableType.OutControl, typeof(bool), Name = "isFingerDown")]
        public Variable isFingerDownOut;
        /// <summary>Tap register the first possible frame you touch down</summary>
        [Parameter(VariableType.OutControl, typeof(bool), Name = "isTapBegan")]
        public Variable isTapBeganOut;

        //The position of the current Tap, (screen coordinates)
        [Parameter(VariableType.OutControl, typeof(Vector2), Name = "position")]
        public Variable positionOut;

        [EntryTrigger]
        public void Get()
        {
            // A missing input is reported to BrokenBlocks and the method returns before any output
            // is written or trigger fired. The chain after this block stops, and the outputs keep
            // their previous values.
            if (variableIn.Value == null)
            {
                BrokenBlocks.Add(this, "In value is NULL");
                return;
            }

            // This is a direct cast: an input holding some other type throws instead of being
            // reported.
            JoystickCs obj = (JoystickCs)variableIn.Value;
            tapCountOut.Value = obj.tapCount;
            isFingerDownOut.Value = obj.isFingerDown;
            isTapBeganOut.Value = obj.isTapBegan;
            positionOut.Value = obj.position;


            // Triggers fire only after all four outputs are set, so the blocks that follow see one
            // consistent reading.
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
