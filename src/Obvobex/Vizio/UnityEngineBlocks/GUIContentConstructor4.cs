/*
 * Builds a new GUIContent from the text and tooltip inputs and publishes it on result. It then
 * copies both inputs to their matching outputs and continues with the argument-free
 * ActivateTrigger call. Any exception thrown inside the try body instead fills errorMessage with a
 * fixed text and fires the registered Error trigger.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// GUIContent Constructor
    /// 
    /// Input parameters:
    ///  - text (String)
    ///  - tooltip (String)
    /// 
    /// Output parameters:
    ///  - text (String)
    ///  - tooltip (String)
    ///  - result (Instance of GUIContent)
    ///  - errorMessage (String)
    /// </summary>
    [VisualLogicBlockDescription(@"GUIContent Constructor

Input parameters:
 - text (String)
 - tooltip (String)

Output parameters:
 - text (String)
 - tooltip (String)
 - result (Instance of GUIContent)
 - errorMessage (String)
")]
    [VisualLogicBlock("Instance", "UnityEngine/GUIContent", ParentName = "GUIContent Create")]
    public class GUIContentConstructor4 : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(String), Name = "text")]
        public Variable textIn;
        /// <summary>
        /// Output twin of textIn. It is written only after the GUIContent has been built, so on the
        /// error path it keeps whatever value it held before.
        /// </summary>
        [Parameter(VariableType.Output, typeof(String), Name = "text")]
        public Variable textOut;
        [Parameter(VariableType.Input, typeof(String), Name = "tooltip")]
        public Variable tooltipIn;
        [Parameter(VariableType.Output, typeof(String), Name = "tooltip")]
        public Variable tooltipOut;
        [Parameter(VariableType.Output, typeof(GUIContent), Name = "result")]
        public Variable result;
        [Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
        public Variable errorMessage;



        // Constructor
        public GUIContentConstructor4()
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
            // The try also encloses the ActivateTrigger call, so an exception raised by whatever
            // that call runs is reported here as an object creation error too. A non-string input
            // fails the String cast with InvalidCastException and lands in the catch, while a null
            // input passes the cast as null.
            try
            {
                // Execute your code here
                result.Value = new GUIContent((String)textIn.Value, (String)tooltipIn.Value);
                textOut.Value = textIn.Value;
                tooltipOut.Value = tooltipIn.Value;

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
