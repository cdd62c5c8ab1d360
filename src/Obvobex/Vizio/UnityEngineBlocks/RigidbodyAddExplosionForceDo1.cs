/*
 * Applies Rigidbody.AddExplosionForce to a Rigidbody input when In fires. A missing or
 * non-Rigidbody instance sets errorMessage and activates Error without touching any other output.
 * Otherwise the force is applied, the four force inputs are echoed to their outputs, the same
 * Rigidbody is handed on through result, and the unnamed ActivateTrigger call runs.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Rigidbody.AddExplosionForce()
	/// 
	/// Input parameters:
	///  - Rigidbody Instance (Rigidbody)
	///  - explosionForce (Single)
	///  - explosionPosition (Vector3)
	///  - explosionRadius (Single)
	///  - upwardsModifier (Single)
	/// 
	/// Output parameters:
	///  - explosionForce (Single)
	///  - explosionPosition (Vector3)
	///  - explosionRadius (Single)
	///  - upwardsModifier (Single)
	/// </summary>
	[VisualLogicBlockAttribute("AddExplosionForce", "UnityEngine/Rigidbody", ParentName = "Rigidbody Do")]
	[VisualLogicBlockDescriptionAttribute(
@"Rigidbody.AddExplosionForce()

Input parameters:
 - Rigidbody Instance (Rigidbody)
 - explosionForce (Single)
 - explosionPosition (Vector3)
 - explosionRadius (Single)
 - upwardsModifier (Single)

Output parameters:
 - explosionForce (Single)
 - explosionPosition (Vector3)
 - explosionRadius (Single)
 - upwardsModifier (Single)
"
	)]	
	public class RigidbodyAddExplosionForceDo1 : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(Rigidbody), Name="Rigidbody Instance")]
		
		
	public Variable RigidbodyIn;
		/// <summary>
		/// Set only on the null-instance path; a successful call leaves its previous text.
		/// </summary>
		[ParameterAttribute(VariableType.Result, typeof(string), Name="Error Message")]
		
	public Variable errorMessage;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="explosionForce")]
		
		
	public Variable explosionForceIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="explosionForce")]
		
		
	public Variable explosionForceOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(Vector3), Name="explosionPosition")]
		
		
	public Variable explosionPositionIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Vector3), Name="explosionPosition")]
		
		
	public Variable explosionPositionOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="explosionRadius")]
		
		
	public Variable explosionRadiusIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="explosionRadius")]
		
		
	public Variable explosionRadiusOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="upwardsModifier")]
		
		
	public Variable upwardsModifierIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="upwardsModifier")]
		
		
	public Variable upwardsModifierOut;
		
		[ParameterAttribute(VariableType.Result, typeof(Rigidbody), Name="Rigidbody")]
		
	public Variable result;
		
		public RigidbodyAddExplosionForceDo1()
		{
		}
		
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
			RegisterOutputTrigger("Error");
		}
		
		[EntryTriggerAttribute]
		public void In()
		{
			
			// as yields null for a null Value or for one holding another type. The Rigidbody-typed
			// comparison below uses Unity's overloaded ==, so a destroyed Rigidbody also takes the
			// Error path.
			Rigidbody rigidbody = RigidbodyIn.Value as Rigidbody;
			if(rigidbody == null)
			{
				
				errorMessage.Value = "Rigidbody Instance is NULL";
				ActivateTrigger("Error");
				// Returning here leaves every echoed output and result holding values from any
				// earlier call.
				return;
				
			}
			
			// The remaining inputs are unboxed only after the null check and outside any try. A
			// wrongly typed input therefore throws out of In with neither trigger activated.
			rigidbody.AddExplosionForce((float)explosionForceIn.Value, (Vector3)explosionPositionIn.Value, (float)explosionRadiusIn.Value, (float)upwardsModifierIn.Value);
			explosionForceOut.Value = explosionForceIn.Value;
			explosionPositionOut.Value = explosionPositionIn.Value;
			explosionRadiusOut.Value = explosionRadiusIn.Value;
			upwardsModifierOut.Value = upwardsModifierIn.Value;
				// The same instance that received the force is handed to downstream blocks.
				result.Value = rigidbody;
			// All outputs are written before this call, so blocks it reaches read this call's
			// values.
			ActivateTrigger();
		}
	}
}
