/*
 * Reads the layer index of a GameObject into layerOut, or fires Error with a fixed message when
 * the input does not resolve to a live GameObject. Unity layers are numbered 0 through 31. The
 * value can be turned into a mask with 1 << layer; for example, layer 8 gives 256.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;
using System;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// public int GameObject.layer
    /// </summary>
    [VisualLogicBlockDescription("Return layer (Int32) property of GameObject")]
    [VisualLogicBlock("layer", "UnityEngine/GameObject", ParentName = "GameObject Get")]
    public class GameObjectlayerGet : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(GameObject), Name = "GameObject")]
        public Variable GameObjectIn;
        [Parameter(VariableType.Output, typeof(int), Name = "layer")]
        public Variable layerOut;
        [Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
        public Variable errorMessage;



        // Constructor
        public GameObjectlayerGet()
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
            // Unity's overloaded != treats a destroyed GameObject as null. Such an object
            // therefore takes the else branch, just like a null or wrongly typed input.
            var isNotNull = gameObject != null;


            if (isNotNull)
            {
                if (isNotNull == expectedState)
                {
                     // Execute your code here
                    layerOut.Value = gameObject.layer;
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
