/*
 * Wraps GameObject.CompareTag as a visual logic block with branching triggers. In checks the
 * object, compares its tag with the input, stores the boolean result and passes the tag through.
 * It fires the parameterless trigger when the tags match, FALSE when they do not, and Error when
 * the object is null or destroyed.
 */
using System;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock("CompareTag", "UnityEngine/GameObject", ParentName = "GameObject Do")]
    [VisualLogicBlockDescription(@"GameObject.CompareTag()

Input parameters:
 - GameObject Instance (GameObject)
 - tag (String)

Output parameters:
 - tag (String)
 - result (Boolean)
")]
    public class GameObjectCompareTagDo : LogicBlock
    {
        /// <summary>
        /// GameObject whose tag is tested.
        /// </summary>
        [Parameter(VariableType.Input, typeof(GameObject), Name = @"GameObject")]
        public Variable GameObjectIn;

        [Parameter(VariableType.Input, typeof(string), Name = @"tag")]
        public Variable tagIn;

        [Parameter(VariableType.Output, typeof(string), Name = @"tag")]
        public Variable tagOut;

        [Parameter(VariableType.Output, typeof(bool), Name = @"result")]
        public Variable result;

       
        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;


        public GameObjectCompareTagDo()
            : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Three outputs are registered. In fires one per call, using ActivateTrigger() for a
            // match and naming FALSE and Error explicitly.
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
           // This is a hard cast, so a non-GameObject value throws InvalidCastException before the
           // null check. An unset input or a destroyed object passes the cast and then compares
           // equal to null.
           var go = (GameObject)GameObjectIn.Value;
           if (go == null)
           {
               errorMessage.Value = "GameObject is null or destroyed";
               ActivateTrigger("Error");
               return;
           }
           // The tag input is cast without a null check and handed straight to CompareTag.
           result.Value = go.CompareTag((string)tagIn.Value);
           // The tag is echoed before branching, so it is set on both the match and the no-match
           // path.
           tagOut.Value = tagIn.Value;
          // The branch reads back the boxed result just stored. For example, an object tagged
          // Player compared with Player gives true and takes the first branch.
          if ((bool)result.Value)
          {
              ActivateTrigger();
          }
          else  { ActivateTrigger("FALSE");}
          
        }
    }
}
