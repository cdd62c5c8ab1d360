/*
 * Builds a Rect from four float inputs when In fires, stores it in result, echoes each input to
 * its output and calls ActivateTrigger. Anything thrown inside the try instead sets a fixed error
 * message and activates the Error trigger registered beside Exit.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Rect Constructor
	/// 
	/// Input parameters:
	///  - left (Single)
	///  - top (Single)
	///  - width (Single)
	///  - height (Single)
	/// 
	/// Output parameters:
	///  - left (Single)
	///  - top (Single)
	///  - width (Single)
	///  - height (Single)
	///  - result (Instance of Rect)
	///  - errorMessage (String)
	/// </summary>
	[VisualLogicBlockAttribute("Instance", "UnityEngine/Rect", ParentName = "Rect Create")]
	[VisualLogicBlockDescriptionAttribute(
@"Rect Constructor

Input parameters:
 - left (Single)
 - top (Single)
 - width (Single)
 - height (Single)

Output parameters:
 - left (Single)
 - top (Single)
 - width (Single)
 - height (Single)
 - result (Instance of Rect)
 - errorMessage (String)
"
	)]
	public class RectConstructor : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="left")]
		
		
	public Variable leftIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="left")]
		
		
	public Variable leftOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="top")]
		
		
	public Variable topIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="top")]
		
		
	public Variable topOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="width")]
		
		
	public Variable widthIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="width")]
		
		
	public Variable widthOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="height")]
		
		
	public Variable heightIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="height")]
		
		
	public Variable heightOut;
		
		[ParameterAttribute(VariableType.Result, typeof(Rect), Name="result")]
		
		
	public Variable result;
		
		/// <summary>
		/// Written only by the catch branch, so after a successful call it still holds whatever an
		/// earlier failure left.
		/// </summary>
		[ParameterAttribute(VariableType.Result, typeof(string), Name="Error Message")]
		
	public Variable errorMessage;
		
		public RectConstructor()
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
			try
			{

				// Rect stores the values as given. For example, left 10, top 20, width 100 and
				// height 50 spans x 10..110 and y 20..70. Negative sizes are stored as given
				// rather than rejected.
				result.Value = new Rect((float)leftIn.Value, (float)topIn.Value, (float)widthIn.Value, (float)heightIn.Value);
				leftOut.Value = leftIn.Value;
				topOut.Value = topIn.Value;
				widthOut.Value = widthIn.Value;
				heightOut.Value = heightIn.Value;
				
				// ActivateTrigger sits inside the try, so an exception raised while it runs is
				// also caught and reported as a creation error.
				ActivateTrigger();
			}
			catch
			{
				// The bare catch drops the exception itself; only this fixed text reaches the
				// output.
				errorMessage.Value = "Object creation error!";
				ActivateTrigger("Error");
			}
		}
	}
}
