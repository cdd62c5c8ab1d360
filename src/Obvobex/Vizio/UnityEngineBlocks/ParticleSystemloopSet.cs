/*
 * Sets loop on a ParticleSystem. In looks up the system in ParticleSystemIn and fires Error with a
 * message when it is null. Otherwise it assigns the boolean from loopIn, forwards the system
 * through ParticleSystemOut and fires the default output.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescriptionAttribute("Sets loop (Boolean) property of ParticleSystem")]
    [VisualLogicBlockAttribute("loop", "UnityEngine/ParticleSystem", ParentName = "ParticleSystem Set")]
    public class ParticleSystemloopSet : LogicBlock
    {
        [Parameter(VariableType.In, typeof(ParticleSystem), Name = "ParticleSystem")]
        public Variable ParticleSystemIn;

        [Parameter(VariableType.In, typeof(bool), Name = "loop")]
        public Variable loopIn;

        [Parameter(VariableType.Out, typeof(ParticleSystem), Name = "ParticleSystem")]
        public Variable ParticleSystemOut;

        [Parameter(VariableType.Out, typeof(string), Name = "Error Message")]
        public Variable errorMessage;

        public ParticleSystemloopSet()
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
            // Wrong-typed input becomes null through as, and destroyed systems compare equal to
            // null under Unity's operator, so both end on Error.
            ParticleSystem instance = (ParticleSystemIn.Value as ParticleSystem);
            bool b = instance != null;

            if( ! b)
            {
                errorMessage.Value = "ParticleSystem is NULL";
                ActivateTrigger("Error");
            }
            else if(b == b2)
            {
                // loopIn is unboxed, so a null or non-bool value throws here and ParticleSystemOut
                // keeps its earlier value.
                instance.loop = (bool)loopIn.Value;
                ParticleSystemOut.Value = instance;
                ActivateTrigger();
            }
        }
    }
}
