/*
 * Calls OnSelectLevelHandler on the handler object's SelectLevel component if one exists. Any
 * exception from it is caught and logged, so a failed selection never propagates out of DoAction.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Serialization;

using Pirates.Tool;

using UnityEngine;

[Group("ITAT")]
public class ObvobexGuiAction_SelectLevel : ObvobexGUIActionBase 
{   
    public override void DoAction(params object[] data)
    {
        var temp = handler.gameObject.GetComponent<SelectLevel>();
        try
        {
            if (temp)
            {
                temp.OnSelectLevelHandler();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Levels is not full data (No campaign message). " + e.Message);
        }
    }
}
