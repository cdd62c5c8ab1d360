/*
 * Reads the animation property of a GameObject as a visual logic block. In outputs the value for a
 * non-null object and fires the default trigger. A null or destroyed object writes a message and
 * fires Error instead.
 */
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescription(@"Return animation (Animation) property of GameObject")]
    [VisualLogicBlock(@"animation", @"UnityEngine/GameObject", ParentName = @"GameObject Get")]
    public class GameObjectanimationGet : LogicBlock
    {
        /// <summary>
        /// GameObject whose animation property is read.
        /// </summary>
        [Parameter(VariableType.Input, typeof(GameObject), Name = @"GameObject")]
        public Variable GameObjectIn;

        [Parameter(VariableType.Output, typeof(Animation), Name = @"animation")]
        public Variable animationOut;

        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;

        public GameObjectanimationGet()
             : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // One of these triggers fires per call to In.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            // Controls whether the game object is null or not
            bool pointerisnull = true;
            // The as cast yields null for an unset input or a non-GameObject value, and Unity's
            // equality also treats a destroyed object as null.
            var optr = GameObjectIn.Value as GameObject;
            // pointerisnull is always true, so the else-if matches exactly when the object is
            // non-null, and every call takes one branch.
            bool depthptr = optr != null;
            if (!depthptr)
            {
                errorMessage.Value = "GameObject is NULL";
                ActivateTrigger("Error");
            }
            else if (depthptr == pointerisnull)
            {
                 // Whatever the property returns is passed on unchanged, including null, and Exit
                 // still fires.
                 animationOut.Value =optr.animation;
                 ActivateTrigger();
            }
        }
    }
}
