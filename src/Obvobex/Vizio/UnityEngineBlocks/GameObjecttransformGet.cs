/*
 * Fetches the Transform attached to a GameObject and outputs it. When the input is null, is not a
 * GameObject, or has already been destroyed, it sets an error message and fires Error instead. The
 * output is the object's own Transform component, so blocks that move or rotate it act on the
 * input object itself.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;
using System;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// public transform GameObject.transform
    /// </summary>
    [VisualLogicBlockDescription("Return transform (Transform) property of GameObject")]
    [VisualLogicBlock("transform", "UnityEngine/GameObject", ParentName = "GameObject Get")]
    public class GameObjecttransformGet : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(GameObject), Name = "GameObject")]
        public Variable GameObjectIn;
        [Parameter(VariableType.Output, typeof(Transform), Name = "transform")]
        public Variable transformOut;
        [Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
        public Variable errorMessage;



        // Constructor
        public GameObjecttransformGet()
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
            const Boolean expectedState  = true;

         // Cast input and setup null exception detection
            var gameObject = GameObjectIn.Value as GameObject;
            // The comparison uses Unity's overloaded equality, which reports destroyed objects as
            // null. That sends them to the Error path instead of letting the transform read throw.
            var isNotNull = gameObject != null;


            if (isNotNull)
            {
                if (isNotNull == expectedState)
                {
                     // Execute your code here
                    transformOut.Value = gameObject.transform;
                    // Every GameObject has a Transform, so transformOut is never null on this
                    // path.
                    ActivateTrigger();
                }
            }
            else
            {
                errorMessage.Value = "GameObject is NULL";
                ActivateTrigger("Error");
            }

        }
        #endregion

    }
}
