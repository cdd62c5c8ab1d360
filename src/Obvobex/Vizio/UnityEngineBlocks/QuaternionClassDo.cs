/*
 * Wraps two static Quaternion methods, LookRotation and Slerp, as separate visual logic blocks
 * with the same shape. In each, the In entry trigger unboxes the inputs, stores the computed
 * rotation in result and copies each input to its same-named output. It then hands control on
 * through ActivateTrigger and ActivateCustomTriggers. Both blocks register an Exit trigger and
 * return true from GetUseCustomTriggers.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Quaternion.LookRotation()
	/// 
	/// Input parameters:
	///  - forward (Vector3)
	///  - upwards (Vector3)
	/// 
	/// Output parameters:
	///  - forward (Vector3)
	///  - upwards (Vector3)
	///  - result (Quaternion)
	/// </summary>
	[VisualLogicBlockAttribute("LookRotation", "Math/Quaternion", ParentName = "Quaternion Do")]
	[VisualLogicBlockDescriptionAttribute(
@"Quaternion.LookRotation()

Input parameters:
 - forward (Vector3)
 - upwards (Vector3)

Output parameters:
 - forward (Vector3)
 - upwards (Vector3)
 - result (Quaternion)
"
	)]	
	public class QuaternionLookRotationDo : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(Vector3), Name="forward")]
		
		
	public Variable forwardIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Vector3), Name="forward")]
		
		
	public Variable forwardOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(Vector3), Name="upwards")]
		
		
	public Variable upwardsIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Vector3), Name="upwards")]
		
		
	public Variable upwardsOut;
		
		[ParameterAttribute(VariableType.Result, typeof(Quaternion), Name="result")]
		
	public Variable result;
		
		public QuaternionLookRotationDo()
		{
		}
		
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
		
		[EntryTriggerAttribute]
		public void In()
		{
			
			// upwardsIn is passed explicitly, so this block uses the caller's up vector rather
			// than the single-argument overload's default. Both casts throw if a Value is null or
			// boxed as another type.
			result.Value = Quaternion.LookRotation((Vector3)forwardIn.Value, (Vector3)upwardsIn.Value);
			forwardOut.Value = forwardIn.Value;
			upwardsOut.Value = upwardsIn.Value;
				
			// Every output is assigned before either activation, so the outputs hold this call's
			// values by the time triggers run.
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		/// <summary>
		/// Returning true opts this block into custom triggers in addition to the registered Exit.
		/// </summary>
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
	
	/// <summary>
	/// Quaternion.Slerp()
	/// 
	/// Input parameters:
	///  - from (Quaternion)
	///  - to (Quaternion)
	///  - t (Single)
	/// 
	/// Output parameters:
	///  - from (Quaternion)
	///  - to (Quaternion)
	///  - t (Single)
	///  - result (Quaternion)
	/// </summary>
	[VisualLogicBlockAttribute("Slerp", "Math/Quaternion", ParentName = "Quaternion Do")]
	[VisualLogicBlockDescriptionAttribute(
@"Quaternion.Slerp()

Input parameters:
 - from (Quaternion)
 - to (Quaternion)
 - t (Single)

Output parameters:
 - from (Quaternion)
 - to (Quaternion)
 - t (Single)
 - result (Quaternion)
"
	)]	
	public class QuaternionSlerpDo : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(Quaternion), Name="from")]
		
		
	public Variable fromIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Quaternion), Name="from")]
		
		
	public Variable fromOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(Quaternion), Name="to")]
		
		
	public Variable toIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Quaternion), Name="to")]
		
		
	public Variable toOut;
		
		/// <summary>
		/// t must be stored as a boxed float; a boxed int or double fails the unboxing cast in In.
		/// </summary>
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="t")]
		
		
	public Variable tIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="t")]
		
		
	public Variable tOut;
		
		[ParameterAttribute(VariableType.Result, typeof(Quaternion), Name="result")]
		
	public Variable result;
		
		public QuaternionSlerpDo()
		{
		}
		
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
		
		[EntryTriggerAttribute]
		public void In()
		{
			
			// Quaternion.Slerp clamps t to 0..1. For example, t = 0 gives from, t = 1 gives to, t
			// = 0.5 gives the rotation halfway along the shortest arc, and t = 1.5 behaves as 1.
			result.Value = Quaternion.Slerp((Quaternion)fromIn.Value, (Quaternion)toIn.Value, (float)tIn.Value);
			fromOut.Value = fromIn.Value;
			toOut.Value = toIn.Value;
			tOut.Value = tIn.Value;
				
			// The outputs are written first so that downstream blocks reached through either
			// activation read this call's values.
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
