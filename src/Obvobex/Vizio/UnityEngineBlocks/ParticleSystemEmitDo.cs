/*
 * Calls ParticleSystem.Emit for a given count. In checks the instance from ParticleSystemIn and
 * returns early through Error when it is null. Otherwise it emits, echoes the count to countOut,
 * exposes the system in result and fires the default output.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockAttribute("Emit", "UnityEngine/ParticleSystem", ParentName = "ParticleSystem Do")]
    [VisualLogicBlockDescriptionAttribute(
        "ParticleSystem.Emit()\r\n\r\n" +
        "Input parameters:\r\n" +
        " - ParticleSystem Instance (ParticleSystem)\r\n" +
        " - count (Int32)\r\n\r\n" +
        "Output parameters:\r\n" +
        " - count (Int32)\r\n"
    )]
    public class ParticleSystemEmitDo : LogicBlock
    {
        [Parameter(VariableType.In, typeof(ParticleSystem), Name = "ParticleSystem Instance")]
        public Variable ParticleSystemIn;

        [Parameter(VariableType.Out, typeof(string), Name = "Error Message")]
        public Variable errorMessage;

        [Parameter(VariableType.In, typeof(int), Name = "count")]
        public Variable countIn;

        [Parameter(VariableType.Out, typeof(int), Name = "count")]
        public Variable countOut;

        [Parameter(VariableType.Out, typeof(ParticleSystem), Name = "ParticleSystem")]
        public Variable result;

        public ParticleSystemEmitDo()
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
			// as yields null for any non-ParticleSystem value, and Unity's null comparison also
			// catches destroyed systems, so both take the early return.
			ParticleSystem instance = ParticleSystemIn.Value as ParticleSystem;

			if(instance == null)
			{
				errorMessage.Value = "ParticleSystem Instance is NULL";
				ActivateTrigger("Error");
				return;
			}

			// countIn must hold a boxed int; a boxed long or float makes this unbox throw
			// InvalidCastException. Emitting 5 particles needs exactly the int 5.
			instance.Emit((int)countIn.Value);
			countOut.Value = countIn.Value;
			result.Value = instance;
			ActivateTrigger();
        }
    }
}
