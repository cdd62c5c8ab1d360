/*
 * Hands SceneManager.Instance a list of FSM state and message commands for the chosen menu screen,
 * main menu, campaign menu or level menu, then calls the LoadMainMenu message. The level menu list
 * depends on the active scene: its campaign is looked up by scene name, and GEO campaigns get
 * their own command sequence.
 */
using System;
using System.Collections.Generic;
using ACCESS;
using ACCESS.FSM;
using Obvobex.AGUI.Message;
using Pirates.Tool;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT")]
public class ObvobexGuiAction_ScreenLoader_1 : ACCESS.Action.AccessActionBase
{
	public enum Screens
	{
		MainMenu = 1,
		CampaignMenu = 2,			
		LevelMenu = 3
	}
	
	public Screens loadScreen;
	
	public override void DoAction (params object[] data)
	{
		// An unmatched loadScreen value, such as the enum default 0, loads nothing but still sends
		// the message below.
		switch(loadScreen)
		{
			case Screens.LevelMenu: SceneManager.Instance.LoadScreen(LoadLevelMenu());
				break;
			case Screens.CampaignMenu: SceneManager.Instance.LoadScreen(GetCampaignScreen());
				break;
			case Screens.MainMenu: SceneManager.Instance.LoadScreen(GetLoadMainScreen());
				break;
		}
		
		Obvobex.AGUI.Message.Manager.MessageCall(
			this, 
			Obvobex.AGUI.Message.MessageNamesExtender
				.ConvertToString(Name.LoadMainMenu));
	}
	
	List<baseCommand> LoadLevelMenu()
	{
		TypeCampaign currentTypeCampaign = GameLevelsManager.GetTypeCampainForName(SceneManager.GetActiveSceneName());
		
		TypeCompaignLevel typeCampaignLevel = GameLevelsManager.GetTypeCompaignLevel(currentTypeCampaign);
		
		// Only GEO gets its own sequence; every other campaign level type falls to the default
		// list below.
		switch(typeCampaignLevel)
		{				
			case TypeCompaignLevel.GEO: return GetGeoLocationLevelScreen();
		}
		
		return GetCampaignLoadLevelScreen();
	}
	
	List<baseCommand> GetCampaignScreen()
	{
		return new List<baseCommand>()
		{
			new MsgSetStateCmd(FSMStates.From_Game),
			new MsgSetStateCmd(0.05f, FSMStates.OnScreen_Campaigns),
			new MsgSetStateCmd(0.05f, FSMStates.From_Outro_Exit)
		};
	}
	
	List<baseCommand> GetCampaignLoadLevelScreen()
	{
		TypeCampaign currentTypeCampaign = GameLevelsManager.GetTypeCampainForName(SceneManager.GetActiveSceneName());
		
		Name messageName = GameLevelsManager.GetNameForTypeCampaign(currentTypeCampaign);
		
		var list = new List<baseCommand>();
		
		list.Add(new MsgSetStateCmd(FSMStates.From_Game));
		list.Add(new MsgSetStateCmd(FSMStates.OnScreen_Levels));
		
		list.Add(new MsgSetStateCmd(FSMStates.In_Campaigns));
		
		// The campaign's message name is cast from Name to the ACCESS MessageName enum, so the two
		// enums must share numeric values.
		list.Add(new MsgCallCmd(0.05f, (ACCESS.Message.MessageName) messageName));
			
		// Bonus levels skip the StandartLevels state; all other campaigns add it last.
		if(currentTypeCampaign != TypeCampaign.BonusLevels)
		{
			list.Add(new MsgSetStateCmd(FSM2VisualStudio.StandartLevels));
		}
		
		return list;
	}
	
	List<baseCommand> GetLoadMainScreen()
	{
		return new List<baseCommand>()
		{
			new MsgSetStateCmd(FSMStates.From_Intro)
		};
	}
	
	List<baseCommand> GetGeoLocationLevelScreen()
	{
		Debug.Log("Get GEO Loc back command");
		
		TypeCampaign currentTypeCampaign = GameLevelsManager.GetTypeCampainForName(SceneManager.GetActiveSceneName());
		
		Name messageName = GameLevelsManager.GetNameForTypeCampaign(currentTypeCampaign);
			
		var list = new List<baseCommand>();
		
		// The GEO sequence starts from From_GEO and ends with From_CampaignGEO, sending the shared
		// GEO click message before the campaign's own.
		list.Add(new MsgSetStateCmd(FSMStates.From_GEO));
		list.Add(new MsgSetStateCmd(FSMStates.StandartLevels));
		list.Add(new MsgSetStateCmd(FSMStates.In_GEO));
		list.Add(new MsgSetStateCmd(FSMStates.OnScreen_Levels));
		list.Add(new MsgCallCmd(0.05f, ACCESS.Message.MessageName.Click_GEO_Other));
		list.Add(new MsgCallCmd(0.05f, (ACCESS.Message.MessageName)messageName));
		list.Add(new MsgSetStateCmd(FSMStates.From_CampaignGEO));
		
		Debug.Log(messageName);
		
		return list;
	}
}
