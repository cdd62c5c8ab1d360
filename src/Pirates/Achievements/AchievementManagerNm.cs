/*
 * Keeps one persistent manager for achievement progress that belongs to a campaign. It is created
 * on demand from a resource prefab and kept across scene loads. Once the scene resource singleton
 * exists, it loads each achievement component's saved string for the current level's campaign. It
 * saves them again when the victory or defeat window opens. Reward notifications are queued with
 * growing delays, and show-all replays every achievement's stage message for both campaigns.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Extensions;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;
using Pirates.Tool;
using Pirates.Achievements.Extension;
using Pirates.Maps;

// класс, реализующий логику "Достижения"
namespace Pirates.Achievements
{
	
	
	public class AchievementManagerNm : MonoBehaviour
	{
		/// <summary>
		/// Name of the prefab under Resources that CreateInstanse instantiates.
		/// </summary>
		const string nameSetting = "Achievement";
	    /// <summary>
	    /// Count of reward notifications still waiting to be shown; it scales the delay of each new
	    /// one.
	    /// </summary>
	    int countPlayeAchievement;
		public float timeDelayShow = 1;
	    GameObject settingsInfo;
		static AchievementManagerNm achivMan = null;
		/// <summary>
		/// Campaign whose data was last loaded; SaveAchievement writes under this prefix, so it
		/// follows the latest LoadAchievementState call.
		/// </summary>
		TypeCampaign loadedCampaign;
		
		public static AchievementManagerNm GetInstanse()
		{
		    if (AchievementManagerNm.achivMan == null)
		    {
		        AchievementManagerNm.achivMan = AchievementManagerNm.CreateInstanse();
		    }
            
			return AchievementManagerNm.achivMan;
		}

        static AchievementManagerNm CreateInstanse()
        {
            // Loads the prefab by name, instantiates it and takes the manager component from the
            // new object.
            return ((GameObject)GameObject.Instantiate(Resources.Load(nameSetting))).GetComponent<AchievementManagerNm>();
        }


		protected void Awake()
		{
			GameObject.DontDestroyOnLoad(gameObject);
            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.Achievement_ShowAll), ShowAllAchiv);
            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.Click_Achievments), ShowAllAchiv);
		}
        protected IEnumerator Start()
        {
            // Loading must wait for the scene resource singleton, so it runs in a coroutine
            // instead of here.
            StartCoroutine(WaitForInstance());
            yield return new WaitForEndOfFrame();
           this.MakeMeDontDestroy(gameObject);
        }

		/// <summary>
		/// Each newly loaded scene registers the show-all handlers again and reloads achievement
		/// state for that scene's campaign.
		/// </summary>
		void OnLevelWasLoaded(int i)
		{
			Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.Achievement_ShowAll), ShowAllAchiv);
			Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.Click_Achievments), ShowAllAchiv);
			StartCoroutine(WaitForInstance());
		}

        IEnumerator WaitForInstance()
        {
            // Polls once per frame until the scene resource singleton is available.
            while (SceneResourseNm.Instanse == null)
            {
                yield return null;
            }
            InitManager();
        }
        

        void InitManager()
        {
            LoadAchievementState(getCurrentCampaign());
            // The int payload of the window messages is ignored; showing either window triggers a
            // save.
            Manager.MessageRegister<int>(this, MessageNamesExtender.ConvertToString(Name.Show_VictoryWindow), obj0 => SaveAchievementState()); 
            Manager.MessageRegister<int>(this, MessageNamesExtender.ConvertToString(Name.Show_DefeatWindow), obj0 => SaveAchievementState()); 
        }

       

		void SaveAchievementState()
        {
            // Scenes that are not campaign levels have no achievement data to save.
            if (getCurrentCampaign() == TypeCampaign.none) return;
            var achievements = GetComponents<BaseGameAchievement>();
            foreach (var ach in achievements)
            {
                ach.Save();
            }
        }

        void LoadAchievementState(TypeCampaign campaignState)
        {
            // A scene outside any campaign leaves loadedCampaign and every achievement untouched.
            if (campaignState == TypeCampaign.none) return;
            loadedCampaign = campaignState;
            var achievements = GetComponents<BaseGameAchievement>();
            string loadData;
            foreach (var ach in achievements)
            {
                // The key is the campaign name followed by the achievement name, e.g.
                // TypeCampaign.First with "X" reads key "FirstX".
                loadData = LoadAchievement(ach.GetNameAchievement(),campaignState);
                // No saved string for the key means a fresh start, so the achievement is reset
                // instead of loaded.
                if (loadData != string.Empty)
                    ach.LoadAchievementData(loadData);
                else ach.Reset();
            }
        }

        public void RewardAchievementMessage(Name rewardEvent)
        {
            // Delays stack: three rewards in one frame with timeDelayShow 1 appear after 1, 2 and
            // 3 seconds instead of all at once.
            countPlayeAchievement++;
            StartCoroutine(ShowAchievementAfterTime(timeDelayShow * countPlayeAchievement, rewardEvent));
        }

        public void OnRewardAchievement(string achievementName)
        {
            GameCenterCore.Instance.PostAchievment(achievementName);
        }

        IEnumerator ShowAchievementAfterTime(float time, Name rewardEvent)
        {
            yield return new WaitForSeconds(time);
            countPlayeAchievement--;
            ShowAchievement(rewardEvent);
        }

        void ShowAchievement(Name rewardEvent)
        {
            var rewardMessage = MessageNamesExtender.ConvertToString(rewardEvent);
            // Sends the specific reward message first, then the generic new-achievement message.
            Manager.MessageCall(this, rewardMessage); 
            Manager.MessageCall(this, MessageNamesExtender.ConvertToString(Name.Achievement_New));
        }

        string LoadAchievement(string nameAch, TypeCampaign typeCampaign)
        {
			return PlayerPrefs.GetString(typeCampaign + nameAch, string.Empty);
        }

        public void SaveAchievement(string nameAch, string data)
        {
            PlayerPrefs.SetString(loadedCampaign + nameAch, data);
        }

        TypeCampaign getCurrentCampaign()
        {
            var currentLevelName = SceneManager.GetActiveSceneName();
            var currentLevel = GameLevelsManager.GetLevelForName(currentLevelName);
        	// Falls back to none when the active scene is not a known level.
        	return currentLevel != null ? currentLevel.typeLevel : TypeCampaign.none;
        }


        void ShowAllAchiv()
        {
			// Each group call reloads achievements with that campaign's data, so the broadcast
			// stages belong to that campaign.
			ShowGroopAchievements(TypeCampaign.First, FSMStates.Achievments_Compaign_1);
			ShowGroopAchievements(TypeCampaign.Second, FSMStates.Achievments_Compaign_2);
        
            FSMCore.SetStateOn(FSMStates.Achievments_Compaign_Text, this);
            // Restores the current scene's campaign data after the display has loaded other
            // campaigns.
            LoadAchievementState(getCurrentCampaign());
        }
        
        void ShowGroopAchievements(TypeCampaign groopCampain, FSMStates groopFsmState)
        {
            LoadAchievementState(groopCampain);
            FSMCore.SetStateOn(groopFsmState, this);
            var achievements = GetComponents<BaseGameAchievement>();
            foreach (var achievement in achievements)
            {
                // Each achievement reports its stage as a message name, which is broadcast for the
                // enabled FSM group to display.
                var achState = MessageNamesExtender.ConvertToString(achievement.GetAchievementStage());
                Manager.MessageCall(this, achState);
            }
        }
	}

    /// <summary>
    /// Pairs a stage message name with a count; serializable so Unity can store it in serialized
    /// fields.
    /// </summary>
    [Serializable]
    public class GameAchievementInfo
    {
        public Name Stage;
        public int count;

        public GameAchievementInfo(Name stage, int count)
        {
            this.Stage = stage;
            this.count = count;
        }
    }
}
