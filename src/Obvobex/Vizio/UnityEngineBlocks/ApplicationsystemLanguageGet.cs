/*
 * Exposes Application.systemLanguage, a SystemLanguage enum value, as an output filled by a
 * get-value callback whenever it is read.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("systemLanguage", "UnityEngine/Application", ParentName = "Application Get")]
	[VisualLogicBlockDescription("Return systemLanguage (SystemLanguage) property of Application")]
	public class ApplicationsystemLanguageGet : LogicBlock
	{
		[ParameterEvents(OnGetValueDelegate = "systemLanguageOut_onGetValue")]
		[Parameter(VariableType.Output, typeof(UnityEngine.SystemLanguage), Name = "systemLanguage")]
		public Variable systemLanguage;

		public ApplicationsystemLanguageGet()
		{
		}
	
		#region Callbacks
	
	  /// <summary>
	  /// The attribute ties to this method by its name string, and the enum value is boxed into
	  /// variableValue on each call.
	  /// </summary>
	  public void systemLanguageOut_onGetValue(VariableEventArgs args)
	  {
			args.variableValue = UnityEngine.Application.systemLanguage;
	  }
	
		#endregion
	}
}
