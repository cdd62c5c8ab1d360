/*
 * Reads the duration of a ParticleSystem. In fetches the system from ParticleSystemIn and fires
 * Error with a message if it is null. Otherwise it writes the duration as a boxed float to
 * durationOut and fires the default output; the system itself is not passed on.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescriptionAttribute("Return duration (Single) property of ParticleSystem")]
    [VisualLogicBlockAttribute("duration", "UnityEngine/ParticleSystem", ParentName = "ParticleSystem Get")]
    public class ParticleSystemdurationGet : LogicBlock
    {
        [Parameter(VariableType.In, typeof(ParticleSystem), Name = "ParticleSystem")]
        public Variable ParticleSystemIn;

        [Parameter(VariableType.Out, typeof(float), Name = "duration")]
        public Variable durationOut;

        [Parameter(VariableType.Out, typeof(string), Name = "Error Message")]
        public Variable errorMessage;

        public ParticleSystemdurationGet()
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
            // as maps a value of any other type to null. Because b2 is true, the second branch
            // runs exactly when the instance is non-null.
            ParticleSystem instance = (ParticleSystemIn.Value as ParticleSystem);
            bool b = instance != null;

            if( ! b)
            {
                errorMessage.Value = "ParticleSystem is NULL";
                ActivateTrigger("Error");
            }
            else if(b == b2)
            {
                durationOut.Value = instance.duration;
                ActivateTrigger();
            }
        }
    }
}
