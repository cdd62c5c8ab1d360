/*
 * Creates a new GameObject with a name from its input, outputs it and passes the name through. Any
 * exception during creation or during the following steps is caught, replaced by a fixed error
 * message and routed to the Error trigger.
 */
using System;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescription(@"GameObject Constructor

Input parameters:
 - name (String)

Output parameters:
 - name (String)
 - result (Instance of GameObject)
 - errorMessage (String)
")]
    [VisualLogicBlock("Instance", "UnityEngine/GameObject", ParentName = "GameObject Create")]
    public class GameObjectConstructor : LogicBlock
    {
        /// <summary>
        /// Name given to the new GameObject.
        /// </summary>
        [Parameter(VariableType.Input, typeof(string), Name = @"name")]
        public Variable nameIn;
       
        [Parameter(VariableType.Output, typeof(string), Name = @"name")]
        public Variable nameOut;

        [Parameter(VariableType.Output, typeof(GameObject), Name = @"result")]
        public Variable result;

       
        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;

        public GameObjectConstructor()
            : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // One of these two triggers fires per call.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            // The cast, the construction, the name echo and the default trigger call all sit
            // inside the try, so an exception from any of them leads to Error.
            try
            {
                // Constructing a GameObject adds it to the active scene immediately, with a
                // Transform and nothing else.
                result.Value = new GameObject ( (string)nameIn.Value);
                nameOut.Value = nameIn.Value;
                ActivateTrigger();
            }
            catch
            {
                
                // The exception itself is discarded, so only this fixed text reaches downstream
                // blocks.
                errorMessage.Value = "Object creation error!";
                ActivateTrigger("Error");
            }
        }
    }
}
