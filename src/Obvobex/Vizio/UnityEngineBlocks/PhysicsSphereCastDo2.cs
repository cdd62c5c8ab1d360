/*
 * Wraps Physics.SphereCast as a visual logic block. The In entry trigger unboxes the five input
 * variables and runs the cast. It then copies each input to its same-named result variable and
 * stores the hit data and the boolean outcome. Finally it branches on that outcome using the TRUE
 * and FALSE triggers that OnInitializeDefaultData registers. The block keeps no state between
 * calls other than the variables themselves.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Physics.SphereCast()
	/// 
	/// Input parameters:
	///  - origin (Vector3)
	///  - radius (Single)
	///  - direction (Vector3)
	///  - distance (Single)
	///  - layerMask (Int32)
	/// 
	/// Output parameters:
	///  - origin (Vector3)
	///  - radius (Single)
	///  - direction (Vector3)
	///  - hitInfo (RaycastHit)
	///  - distance (Single)
	///  - layerMask (Int32)
	///  - result (Boolean)
	/// </summary>
	[VisualLogicBlockAttribute("SphereCast", "UnityEngine/Physics", ParentName = "Physics Do")]
	[VisualLogicBlockDescriptionAttribute(
@"Physics.SphereCast()

Input parameters:
 - origin (Vector3)
 - radius (Single)
 - direction (Vector3)
 - distance (Single)
 - layerMask (Int32)

Output parameters:
 - origin (Vector3)
 - radius (Single)
 - direction (Vector3)
 - hitInfo (RaycastHit)
 - distance (Single)
 - layerMask (Int32)
 - result (Boolean)
"
	)]	
	public class PhysicsSphereCastDo2 : LogicBlock
	{
		
		/// <summary>
		/// Each Variable-typed parameter is an input the block reads, and each Result-typed one is
		/// an output it writes. Every input here has a same-named Result twin that receives an
		/// unchanged copy after the cast.
		/// </summary>
		[ParameterAttribute(VariableType.Variable, typeof(Vector3), Name="origin")]
		
		
	public Variable originIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Vector3), Name="origin")]
		
		
	public Variable originOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="radius")]
		
		
	public Variable radiusIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="radius")]
		
		
	public Variable radiusOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(Vector3), Name="direction")]
		
		
	public Variable directionIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Vector3), Name="direction")]
		
		
	public Variable directionOut;
		
		/// <summary>
		/// This is the only output without an input twin. It receives the RaycastHit that the cast
		/// writes through its out argument, whether or not anything was hit.
		/// </summary>
		[ParameterAttribute(VariableType.Result, typeof(RaycastHit), Name="hitInfo")]
		
	public Variable hitInfoOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="distance")]
		
		
	public Variable distanceIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="distance")]
		
		
	public Variable distanceOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(int), Name="layerMask")]
		
		
	public Variable layerMaskIn;
		
		[ParameterAttribute(VariableType.Result, typeof(int), Name="layerMask")]
		
		
	public Variable layerMaskOut;
		
		[ParameterAttribute(VariableType.Result, typeof(bool), Name="result")]
		
	public Variable result;
		
		public PhysicsSphereCastDo2()
		{
		}
		
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("TRUE");
			RegisterOutputTrigger("FALSE");
		}
		
		[EntryTriggerAttribute]
		public void In()
		{
			
			RaycastHit hitInfoTemp;
			// Each cast unboxes the stored object. A null Value, or one boxed as another type (for
			// example an int in distanceIn), throws here before any output is written or trigger
			// fired.
			result.Value = Physics.SphereCast((Vector3)originIn.Value, (float)radiusIn.Value, (Vector3)directionIn.Value, out hitInfoTemp, (float)distanceIn.Value, (int)layerMaskIn.Value);
			originOut.Value = originIn.Value;
			radiusOut.Value = radiusIn.Value;
			directionOut.Value = directionIn.Value;
			hitInfoOut.Value = hitInfoTemp;
			distanceOut.Value = distanceIn.Value;
			layerMaskOut.Value = layerMaskIn.Value;
				// All outputs are set first, so they already hold this call's values when a
				// trigger fires. A hit takes the no-argument ActivateTrigger call; a miss takes
				// the FALSE trigger registered above.
				if ((bool)result.Value == true)
					ActivateTrigger();
				else
					ActivateTrigger("FALSE");
				
		}
	}
}
