/*
 * Wraps GameObject.AddComponent(Type) as a visual logic block. In checks the target object first
 * and the component type second, and the first one that is missing sets the error message and
 * fires Error. When both are present, it adds a new component, outputs it and passes the type
 * through before firing the default trigger.
 */
using System;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock("AddComponent", "UnityEngine/GameObject", ParentName = "GameObject Do")]
    [VisualLogicBlockDescription(@"GameObject.AddComponent()

Input parameters:
 - GameObject Instance (GameObject)
 - componentType (Type)

Output parameters:
 - componentType (Type)
 - result (Component)
")]
    public class GameObjectAddComponentDo1 : LogicBlock
    {
        /// <summary>
        /// GameObject that receives the new component.
        /// </summary>
        [Parameter(VariableType.Input, typeof(GameObject), Name = @"GameObject Instance")]
        public Variable GameObjectIn;

      
      
        /// <summary>
        /// Runtime type of the component to add. It is passed as a System.Type value, not as a
        /// generic argument.
        /// </summary>
        [Parameter(VariableType.Input, typeof(System.Type), Name = @"componentType")]
        public Variable componentTypeIn;

       
      
        [Parameter(VariableType.Output, typeof(System.Type), Name = @"componentType")]
        public Variable componentTypeOut;

        [Parameter(VariableType.Output, typeof(Component), Name = @"result")]
        public Variable result;

       
        /// <summary>
        /// Holds whichever of the two null checks failed first.
        /// </summary>
        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;


        public GameObjectAddComponentDo1()
            : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Exactly one of these triggers fires per call.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
           // A wrong type, an unset input or a destroyed object all become null here.
           var go = GameObjectIn.Value as GameObject;
           if (go == null)
           {
               errorMessage.Value = "GameObject Instance is NULL";
               ActivateTrigger("Error");
               // Returning here means the type input is never checked when the object is missing.
               return;
           }

            // The as cast turns a non-Type value into null as well as an unset one.
            var type = componentTypeIn.Value as System.Type;
            if (type == null)
            {
                errorMessage.Value = "componentType is NULL";
                ActivateTrigger("Error");
                return;
            }

            // AddComponent returns the newly added component, and that instance is what goes to
            // result.
            result.Value = go.AddComponent(type);
            // The original input value is echoed, which is the same reference that was checked
            // above.
            componentTypeOut.Value = componentTypeIn.Value;
            ActivateTrigger();
        }
    }
}
