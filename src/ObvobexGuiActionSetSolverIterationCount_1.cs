/*
 * Writes solverIterationCount, 6 unless changed, to the global Physics.solverIterationCount
 * setting when the action runs.
 */
using Obvobex.AGUI.Attributes;
using UnityEngine;
using ACCESS;

[Obvobex.AGUI.Attributes.Group("Physics")]
public class ObvobexGuiActionSetSolverIterationCount_1 : ACCESS.Action.AccessActionBase
{
	public int solverIterationCount = 6;
	
	public override void DoAction (params object[] data)
	{
		Physics.solverIterationCount = solverIterationCount;
	}
}
