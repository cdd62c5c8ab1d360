/*
 * Supplies Camera.main through a get-value callback each time the output is read.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("main", "UnityEngine/Camera", ParentName = "Camera Get")]
	[VisualLogicBlockDescription("Return main (Camera) property of Camera")]
	public class CameramainGet : LogicBlock
	{
		[ParameterEvents(OnGetValueDelegate = "mainOut_onGetValue")]
		public Variable main;

		public CameramainGet()
		{
		}
	
		#region Callbacks
	
	  public void mainOut_onGetValue(VariableEventArgs args)
	  {
			// The value is null when no enabled camera is tagged MainCamera.
			args.variableValue = UnityEngine.Camera.main;
	  }
	
		#endregion
	}
}
