/*
 * Exposes Application.platform, a RuntimePlatform enum value, as an output supplied on demand by a
 * get-value callback.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("platform", "UnityEngine/Application", ParentName = "Application Get")]
	[VisualLogicBlockDescription("Return platform (RuntimePlatform) property of Application")]
	public class ApplicationplatformGet : LogicBlock
	{
		[ParameterEvents(OnGetValueDelegate = "platformOut_onGetValue")]
		[Parameter(VariableType.Output, typeof(UnityEngine.RuntimePlatform), Name = "platform")]
		public Variable platform;

		public ApplicationplatformGet()
		{
		}
	
		#region Callbacks
	
	  /// <summary>
	  /// The method name must match the OnGetValueDelegate string, and the enum is stored boxed in
	  /// variableValue.
	  /// </summary>
	  public void platformOut_onGetValue(VariableEventArgs args)
	  {
			args.variableValue = UnityEngine.Application.platform;
	  }
	
		#endregion
	}
}
