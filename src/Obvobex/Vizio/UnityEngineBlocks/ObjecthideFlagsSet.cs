/*
 * Sets hideFlags on a UnityEngine.Object. In takes the object from ObjectIn; if it is missing, it
 * writes a message and fires Error. Otherwise it assigns the flags from hideFlagsIn, passes the
 * object to ObjectOut and fires the default output.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockAttribute("hideFlags", "UnityEngine/Object", ParentName = "Object Set")]
    [VisualLogicBlockDescriptionAttribute("Sets hideFlags (HideFlags) property of Object")]
    public class ObjecthideFlagsSet : LogicBlock
    {
        public Variable ObjectIn;

        [Parameter(VariableType.In, typeof(HideFlags), Name = "hideFlags")]
        public Variable hideFlagsIn;

        public Variable ObjectOut;

        [Parameter(VariableType.Out, typeof(string), Name = "Error Message")]
        public Variable errorMessage;

        public ObjecthideFlagsSet()
        {
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger()]
        public void In()
        {
            bool b2 = true;
            // The as cast turns a value of any other type into null, so wrong-typed input also
            // takes the Error path. Unity's overloaded != also treats destroyed objects as null.
            UnityEngine.Object instance = (ObjectIn.Value as UnityEngine.Object);
            bool b = instance != null;

            if( ! b)
            {
                errorMessage.Value = "Object is NULL";
                ActivateTrigger("Error");
            }
            else if(b == b2)
            {
                instance.hideFlags = (HideFlags)hideFlagsIn.Value;
                ObjectOut.Value = instance;
                ActivateTrigger();
            }
        }
    }
}
