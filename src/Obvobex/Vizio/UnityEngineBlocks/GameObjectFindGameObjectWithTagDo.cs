/*
 * Wraps GameObject.FindGameObjectWithTag as a visual logic block. In looks up one active object
 * with the input tag, outputs it and passes the tag through. It then fires the default trigger and
 * the custom triggers, and it has no error route.
 */
using System;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock("FindGameObjectWithTag", "UnityEngine/GameObject", ParentName = "GameObject Do")]
    [VisualLogicBlockDescription(@"GameObject.FindGameObjectWithTag()

Input parameters:
 - tag (String)

Output parameters:
 - tag (String)
 - result (GameObject)
")]
    public class GameObjectFindGameObjectWithTagDo : LogicBlock
    {
        /// <summary>
        /// Tag to search for. It is cast to string without checking.
        /// </summary>
        [Parameter(VariableType.Input, typeof(string), Name = @"tag")]
        public Variable tagIn;
       
        [Parameter(VariableType.Output, typeof(string), Name = @"tag")]
        public Variable tagOut;

        [Parameter(VariableType.Output, typeof(GameObject), Name = @"result")]
        public Variable result;

        public GameObjectFindGameObjectWithTagDo()
            : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Exit is the only registered trigger, so a failed lookup is reported as a null
            // result, not as an error.
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // The lookup returns null when no active object has the tag. An exception, for example
            // for a tag Unity does not define, propagates out of In.
            result.Value = GameObject.FindGameObjectWithTag((string)tagIn.Value);
            tagOut.Value = tagIn.Value;
            ActivateTrigger();
            // Custom triggers fire after Exit, in that order.
            ActivateCustomTriggers();
            
           
        }

        /// <summary>
        /// Returning true enables the ActivateCustomTriggers call in In.
        /// </summary>
        public override bool GetUseCustomTriggers()
        {
            return true;
        }

    }
}
