/*
 * Sets the global physics solver iteration count to the inspector value, which is 6 by default.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

[Group("Physics")]
public class ObvobexGuiActionSetSolverIterationCount : ObvobexGUIActionBase 
{
    public int solverIterationCount = 6;
    
    public override void DoAction(params object[] data)
    {
        Physics.solverIterationCount = solverIterationCount;
    }
}
