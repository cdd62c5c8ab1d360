/*
 * Loads the scene named by levelName, directly through Application.LoadLevel when simpleLoad is
 * set, or through the SceneManager singleton otherwise.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;

using GuiSystem;
using UnityEngine;

[Group("ITAT")]
public class ObvobexGuiAction_LoadLevel : ObvobexGUIActionBase
{
    public string levelName;
    public bool simpleLoad;
    
    public override void DoAction(params object[] data)
    {
        if(FSMCore.GetStateCondition(FSMStates.Device_iPhone4))
        {
            levelName += "light";
        }
		
        // Removes every occurrence of "light" and writes the result back to the field, so the
        // change persists into later calls.
        levelName = levelName.Replace("light", string.Empty);
			
        if(simpleLoad)
        {
            Application.LoadLevel(levelName);
        }
        else
        {
            SceneManager.Instance.LoadLevel(levelName);
        }
    }
}
