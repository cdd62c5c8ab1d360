/*
 * Activates or deactivates the given GameObject with SetActive, echoes the requested state on
 * valueOut and returns the same object on result before continuing. A missing object instead sets
 * an error message and fires Error. The check relies on Unity's overloaded equality, so a
 * destroyed GameObject also counts as null, as does any value that the as cast rejects for being
 * another type.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;
using System;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// GameObject.SetActive()
    /// 
    /// Input parameters:
    ///  - GameObject Instance (GameObject)
    ///  - value (Boolean)
    /// 
    /// Output parameters:
    ///  - value (Boolean)
    /// </summary>
    [VisualLogicBlockDescription(@"GameObject.SetActive()

Input parameters:
 - GameObject Instance (GameObject)
 - value (Boolean)

Output parameters:
 - value (Boolean)
")]
    [VisualLogicBlock("SetActive", "UnityEngine/GameObject", ParentName = "GameObject Do")]
    public class GameObjectSetActiveDo : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(GameObject), Name = "GameObject Instance")]
        public Variable GameObjectIn;
        [Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
        public Variable errorMessage;
        [Parameter(VariableType.Input, typeof(Boolean), Name = "value")]
        public Variable valueIn;
        [Parameter(VariableType.Output, typeof(Boolean), Name = "value")]
        public Variable valueOut;
        [Parameter(VariableType.Output, typeof(GameObject), Name = "GameObject")]
        public Variable result;


        // Constructor
        public GameObjectSetActiveDo()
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
            var gameObject = GameObjectIn.Value as GameObject;

            if(gameObject == null)
            {
                errorMessage.Value = "GameObject Instance is NULL";
                ActivateTrigger("Error");
                // Returning here means SetActive and the outputs are never reached, so valueOut
                // and result keep their earlier values on the error path.
                return;
            }

            // Execute your code here
            gameObject.SetActive((bool)valueIn.Value);
            // The outputs are written only after SetActive returns. A null valueIn throws on the
            // bool unbox before this point and leaves them untouched.
            valueOut.Value = valueIn.Value;
            result.Value = gameObject;

            ActivateTrigger();
        }
        #endregion

    }
}
