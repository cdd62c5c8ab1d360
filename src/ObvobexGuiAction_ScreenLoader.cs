/*
 * Returns from a game scene to a menu by handing SceneManager a list of FSM-state and message
 * commands. DoAction picks a builder from loadScreen. The level-menu path asks GameLevelsManager
 * which campaign owns the active scene, then uses the geolocation list for GEO campaigns and the
 * standard campaign list for all others. After the switch it also sends the LoadMainMenu message.
 */
using System.Collections.Generic;

using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;

using GuiSystem;

using Pirates.Tool;

using UnityEngine;

using FSMStates = ACCESS.FSM.FSMStates;
using MessageName = ACCESS.Message.MessageName;

[Group("ITAT")]
public class ObvobexGuiAction_ScreenLoader : ObvobexGUIActionBase
{
	/// <summary>
	/// Values start at 1, so a field left at 0 matches no case and DoAction then only sends the
	/// LoadMainMenu message.
	/// </summary>
	public enum Screens
	{
	    MainMenu = 1,
	    CampaignMenu = 2,
        LevelMenu = 3
	}
	
	public Screens loadScreen;

	public override void DoAction(params object[] data)
	{
		switch (loadScreen)
		{
		    case Screens.LevelMenu:
		    {
		        SceneManager.Instance.LoadScreen(LoadLevelMenu());
		    }
		        break;
		    case Screens.CampaignMenu:
		    {
		        SceneManager.Instance.LoadScreen(GetCampaignScreen());
		    }
		        break;
		    case Screens.MainMenu:
		    {
		        SceneManager.Instance.LoadScreen(GetLoadMainScreen());
		    }
		        break;
		}
	    // Sent on every call, whichever screen was loaded.
	    Manager.MessageCall(this, Name.LoadMainMenu.ConvertToString());
	}

    #region Load Level FSM State 
    
    /// <summary>
    /// Maps the active scene's name to a campaign type, then to a level kind. Only GEO gets its own
    /// list; every other kind falls through to the campaign list.
    /// </summary>
    List<baseCommand> LoadLevelMenu()
    {
        var campainLevelName = GameLevelsManager.GetTypeCampainForName(SceneManager.GetActiveSceneName());
        var levelType = GameLevelsManager.GetTypeCompaignLevel(campainLevelName);
        switch (levelType)
        {
            case TypeCompaignLevel.GEO:
                return GetGeoLocationLevelScreen();
        }
        return GetCampaignLoadLevelScreen();
    }
    
    List<baseCommand> GetCampaignScreen()
    {
        // Only the first state is built without the extra .05f argument.
        return new List<baseCommand>
        {
            new MsgSetStateCmd(FSMStates.From_Game),
            new MsgSetStateCmd(.05f, FSMStates.OnScreen_Campaigns),
            new MsgSetStateCmd(.05f, FSMStates.From_Outro_Exit)
        };
    }

    List<baseCommand> GetCampaignLoadLevelScreen()
    {
        var compainName = GameLevelsManager.GetTypeCampainForName(SceneManager.GetActiveSceneName());
        var campainLevelName = GameLevelsManager.GetNameForTypeCampaign(compainName);

        var returnCommandList = new List<baseCommand>();
        returnCommandList.Add(new MsgSetStateCmd(FSMStates.From_Game));
        returnCommandList.Add(new MsgSetStateCmd(FSMStates.OnScreen_Levels));
        returnCommandList.Add(new MsgSetStateCmd(FSMStates.In_Campaigns));
        // Casts the campaign's name string to MessageName and queues a call of that message.
        returnCommandList.Add(new MsgCallCmd(.05f, (MessageName)campainLevelName));
        // Bonus levels skip the StandartLevels state; every other campaign type gets it as the
        // last command.
        if (compainName != TypeCampaign.BonusLevels)
        {
            // Takes StandartLevels from FSM2VisualStudio and converts it to the aliased
            // ACCESS.FSM.FSMStates type.
            returnCommandList.Add(new MsgSetStateCmd((FSMStates)FSM2VisualStudio.StandartLevels));
        }
        return returnCommandList;
    }

    List<baseCommand> GetLoadMainScreen()
    {
        return new List<baseCommand>
        {
            new MsgSetStateCmd(FSMStates.From_Intro)
        };
    }

    /// <summary>
    /// Builds the GEO return list in order: the GEO and levels states, then the levels screen, a
    /// GEO click message, the campaign's own message, and finally From_CampaignGEO. SceneManager
    /// receives them in this list order.
    /// </summary>
    List<baseCommand> GetGeoLocationLevelScreen()
    {
        Debug.Log("Get GEO Loc back command");
        var compainName = GameLevelsManager.GetTypeCampainForName(SceneManager.GetActiveSceneName());
        var campainLevelName = GameLevelsManager.GetNameForTypeCampaign(compainName);

        var returnCommandList = new List<baseCommand>();
        returnCommandList.Add(new MsgSetStateCmd(FSMStates.From_GEO));
        returnCommandList.Add(new MsgSetStateCmd(FSMStates.StandartLevels));
        returnCommandList.Add(new MsgSetStateCmd(FSMStates.In_GEO));
        
        returnCommandList.Add(new MsgSetStateCmd(FSMStates.OnScreen_Levels));
        returnCommandList.Add(new MsgCallCmd(.05f, MessageName.Click_GEO_Other));
        returnCommandList.Add(new MsgCallCmd(.05f, (MessageName)campainLevelName));
  
        returnCommandList.Add(new MsgSetStateCmd(FSMStates.From_CampaignGEO));
        Debug.Log(campainLevelName);
        return returnCommandList;
    }

    #endregion
}
