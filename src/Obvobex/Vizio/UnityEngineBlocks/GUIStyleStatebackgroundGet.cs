/*
 * Reads the background texture of a GUIStyleState and outputs it, or reports an error when the
 * input is missing. The as cast turns both a null input and a value of another type into null, so
 * either case takes the Error path with the message GUIStyleState is NULL.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// public Texture2D GUIStyleState.background
    /// </summary>
    [VisualLogicBlockDescription("Return background (Texture2D) property of GUIStyleState")]
    [VisualLogicBlock("background", "UnityEngine/GUIStyleState", ParentName = "GUIStyleState Get")]
    public class GUIStyleStatebackgroundGet : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(GUIStyleState), Name = "GUIStyleState")]
        public Variable GUIStyleStateIn;
        [Parameter(VariableType.Output, typeof(Texture2D), Name = "background")]
        public Variable backgroundOut;
        [Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
        public Variable errorMessage;



        // Constructor
        public GUIStyleStatebackgroundGet()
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
            var gUIStyleState = GUIStyleStateIn.Value as GUIStyleState;

            if (gUIStyleState != null)
            {

                // Execute your code here
                   backgroundOut.Value = gUIStyleState.background;
                   // backgroundOut can still be null when the state has no background texture.
                   // That case is not treated as an error, and the argument-free trigger still
                   // fires.
                   ActivateTrigger();

            }
            else
            {
                errorMessage.Value = "GUIStyleState is NULL";
                ActivateTrigger("Error");
            }

        }
        #endregion

    }
}
