/*
 * Reads the normal GUIStyleState of a GUIStyle and hands it to normalOut. The as cast maps both a
 * null input and a value of another type to null, so either case takes the Error branch with a
 * fixed message.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// public GUIStyleState GUIStyle.normal
    /// </summary>
    [VisualLogicBlockDescription("Return normal (GUIStyleState) property of GUIStyle")]
    [VisualLogicBlock("normal", "UnityEngine/GUIStyle", ParentName = "GUIStyle Get")]
    public class GUIStylenormalGet : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(GUIStyle), Name = "GUIStyle")]
        public Variable GUIStyleIn;
        [Parameter(VariableType.Output, typeof(GUIStyleState), Name = "normal")]
        public Variable normalOut;
        [Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
        public Variable errorMessage;



        // Constructor
        public GUIStylenormalGet()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Triggers
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");

        }

        #region VisualScript handling



        // Trigger In
        [EntryTrigger]
        public void In()
        {

         // Cast input and setup null exception detection
            var gUIStyle = GUIStyleIn.Value as GUIStyle;

            if (gUIStyle != null)
            {

                // Execute your code here
                   normalOut.Value = gUIStyle.normal;
                   // normalOut can be fed into the GUIStyleState background getter block to read
                   // the texture that this state draws.
                   ActivateTrigger();

            }
            else
            {
                errorMessage.Value = "GUIStyle is NULL";
                ActivateTrigger("Error");
            }

        }
        #endregion

    }
}
