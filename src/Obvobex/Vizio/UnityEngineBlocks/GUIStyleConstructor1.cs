/*
 * Creates a new GUIStyle by copying the style given on other, returns the copy on result and
 * passes other through unchanged. An exception inside the body instead sets a fixed error message
 * and fires Error. The copy is a separate object, so later edits to result leave the input style
 * as it was.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// GUIStyle Constructor
    /// 
    /// Input parameters:
    ///  - other (GUIStyle)
    /// 
    /// Output parameters:
    ///  - other (GUIStyle)
    ///  - result (Instance of GUIStyle)
    ///  - errorMessage (String)
    /// </summary>
    [VisualLogicBlockDescription(@"GUIStyle Constructor

Input parameters:
 - other (GUIStyle)

Output parameters:
 - other (GUIStyle)
 - result (Instance of GUIStyle)
 - errorMessage (String)
")]
    [VisualLogicBlock("Instance", "UnityEngine/GUIStyle", ParentName = "GUIStyle Create")]
    public class GUIStyleConstructor1 : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(GUIStyle), Name = "other")]
        public Variable otherIn;
        [Parameter(VariableType.Output, typeof(GUIStyle), Name = "other")]
        public Variable otherOut;
        [Parameter(VariableType.Output, typeof(GUIStyle), Name = "result")]
        public Variable result;
        [Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
        public Variable errorMessage;



        // Constructor
        public GUIStyleConstructor1()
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
            // A value on other that is not a GUIStyle fails the cast and is caught here. The catch
            // also covers exceptions raised by the trigger call, and those are reported with the
            // same creation message.
            try
            {
                // Execute your code here
                result.Value = new GUIStyle((GUIStyle)otherIn.Value);
                otherOut.Value = otherIn.Value;

                ActivateTrigger();
            }
            catch (Exception)
            {
                errorMessage.Value = "Object creation error!";
                ActivateTrigger("Error");
            }

        }
        #endregion

    }
}
