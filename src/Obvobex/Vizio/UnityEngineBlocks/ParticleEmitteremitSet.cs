/*
 * Toggles emit on a ParticleEmitter. In resolves the emitter from ParticleEmitterIn and fires
 * Error with a message when it is absent. Otherwise it writes the boolean from emitIn, forwards
 * the emitter through ParticleEmitterOut and fires the default output. Unless a cast throws,
 * exactly one trigger fires per call.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescriptionAttribute("Sets emit (Boolean) property of ParticleEmitter")]
    [VisualLogicBlockAttribute("emit", "UnityEngine/ParticleEmitter", ParentName = "ParticleEmitter Set")]
    public class ParticleEmitteremitSet : LogicBlock
    {
        [Parameter(VariableType.In, typeof(ParticleEmitter), Name = "ParticleEmitter")]
        public Variable ParticleEmitterIn;

        [Parameter(VariableType.In, typeof(bool), Name = "emit")]
        public Variable emitIn;

        [Parameter(VariableType.Out, typeof(ParticleEmitter), Name = "ParticleEmitter")]
        public Variable ParticleEmitterOut;

        [Parameter(VariableType.Out, typeof(string), Name = "Error Message")]
        public Variable errorMessage;

        public ParticleEmitteremitSet()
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
            // A non-ParticleEmitter value becomes null through as, and Unity's overloaded
            // comparison treats a destroyed emitter as null too, so both reach the Error branch.
            ParticleEmitter instance = (ParticleEmitterIn.Value as ParticleEmitter);
            bool b = instance != null;

            if( ! b)
            {
                errorMessage.Value = "ParticleEmitter is NULL";
                ActivateTrigger("Error");
            }
            else if(b == b2)
            {
                // emitIn is unboxed to bool, so a null value throws NullReferenceException before
                // the emitter is forwarded.
                instance.emit = (bool)emitIn.Value;
                ParticleEmitterOut.Value = instance;
                ActivateTrigger();
            }
        }
    }
}
