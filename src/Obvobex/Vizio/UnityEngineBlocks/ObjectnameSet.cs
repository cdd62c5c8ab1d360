/*
 * Renames a UnityEngine.Object. In reads the object from ObjectIn; when it is missing, it writes
 * an error message and fires Error. Otherwise it assigns the string from nameIn, forwards the
 * object through ObjectOut and fires the default output.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockAttribute("name", "UnityEngine/Object", ParentName = "Object Set")]
    [VisualLogicBlockDescriptionAttribute("Sets name (String) property of Object")]
    public class ObjectnameSet : LogicBlock
    {
        public Variable ObjectIn;

        [Parameter(VariableType.In, typeof(string), Name = "name")]
        public Variable nameIn;

        public Variable ObjectOut;

        [Parameter(VariableType.Out, typeof(string), Name = "Error Message")]
        public Variable errorMessage;

        public ObjectnameSet()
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
            UnityEngine.Object instance = (ObjectIn.Value as UnityEngine.Object);
            bool b = instance != null;

            if( ! b)
            {
                errorMessage.Value = "Object is NULL";
                ActivateTrigger("Error");
            }
            else if(b == b2)
            {
                // Because b2 is always true, this branch runs for every non-null instance. nameIn
                // must hold a string or null, since any other type makes the cast throw.
                instance.name = (string)nameIn.Value;
                ObjectOut.Value = instance;
                ActivateTrigger();
            }
        }
    }
}
