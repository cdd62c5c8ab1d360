/*
 * Halts a ParticleSystem through Stop(withChildren). In validates the instance from
 * ParticleSystemIn and returns after firing Error with a message when it is null. Otherwise it
 * stops the system, echoes the flag to withChildrenOut, exposes the system through result and
 * fires the default output.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescriptionAttribute(
        "ParticleSystem.Stop()\r\n\r\n" +
        "Input parameters:\r\n" +
        " - ParticleSystem Instance (ParticleSystem)\r\n" +
        " - withChildren (Boolean)\r\n\r\n" +
        "Output parameters:\r\n" +
        " - withChildren (Boolean)\r\n"
    )]
    [VisualLogicBlockAttribute("Stop", "UnityEngine/ParticleSystem", ParentName = "ParticleSystem Do")]
    public class ParticleSystemStopDo1 : LogicBlock
    {
        [Parameter(VariableType.In, typeof(ParticleSystem), Name = "ParticleSystem Instance")]
        public Variable ParticleSystemIn;

        [Parameter(VariableType.Out, typeof(string), Name = "Error Message")]
        public Variable errorMessage;

        [Parameter(VariableType.In, typeof(bool), Name = "withChildren")]
        public Variable withChildrenIn;

        [Parameter(VariableType.Out, typeof(bool), Name = "withChildren")]
        public Variable withChildrenOut;

        [Parameter(VariableType.Out, typeof(ParticleSystem), Name = "ParticleSystem")]
        public Variable result;

        public ParticleSystemStopDo1()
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
			ParticleSystem instance = ParticleSystemIn.Value as ParticleSystem;

			// Destroyed systems count as null under Unity's comparison operator, so they report
			// the error instead of reaching Stop.
			if(instance == null)
			{
				errorMessage.Value = "ParticleSystem Instance is NULL";
				ActivateTrigger("Error");
				return;
			}

			// The bool unbox throws on a null or non-bool withChildrenIn; in that case neither
			// output is written and no trigger fires. A value of true stops child systems as well.
			instance.Stop((bool)withChildrenIn.Value);
			withChildrenOut.Value = withChildrenIn.Value;
			result.Value = instance;
			ActivateTrigger();
        }
    }
}
