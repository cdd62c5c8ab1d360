/*
 * Calls UseItem on the handler object's SelectItemNm component when one exists; otherwise the
 * action does nothing.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;

using UnityEngine;

using Pirates.Tool;

[Group("ITAT")]
public class ObvobexGuiAction_SelectItem : ObvobexGUIActionBase 
{
    public override void DoAction(params object[] data)
    {
        var temp = handler.gameObject.GetComponent<SelectItemNm>();
        if(temp)
        {
            temp.UseItem();
        }            
    }
}
