/*
 * Rewards finishing the First campaign: stage 1 once its last level is complete, and stage 2 once
 * every level has three stars. When a victory window appears on a level that ends a campaign, the
 * current stage is looked up by name in countToGetStage. It is rewarded only if its index beats
 * the saved seaWolfLevel. The reward goes straight to the manager, without the campaign key that
 * SendRewardMessage builds.
 */
using System;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;
using Pirates.Achievements;
using Pirates.Tool;
using UnityEngine;

namespace Pirates.Achievements.Extension
{
    public class SeaWolfAchievementNm : BaseGameAchievement
    {
        /// <summary>
        /// -1 means no stage has been rewarded yet; Reset restores it.
        /// </summary>
        int seaWolfLevel = -1;

        protected override void SybscribleToEvent()
        {
            Manager.MessageRegister<int>(this, Name.Show_VictoryWindow.ConvertToString(), CheckToEndCompany);
        }

        aLevelMemory DataManager
        {
            get { return GameToolsFactory.Instanse.LevelScoreManager; }
        }

        void CheckToEndCompany(int winScore)
        {
            string curLevel = SceneManager.GetActiveSceneName();
            if(DataManager.IsLastLevelInCompany(curLevel))
            {
                int curStage=currStage();
                
                // Saving only on a higher index stops the same stage from being rewarded again on
                // later wins.
                if (curStage > seaWolfLevel)
                {
                    AchievementManagerNm.GetInstanse().RewardAchievementMessage(GetInlevelAchievementStage());
                    seaWolfLevel = curStage;
                    Save();
                }
            }
        }

        int currStage()
        {
            var curStage = GetInlevelAchievementStage();
            // Returns the position whose stage name matches, or -1 if none does.
            for(int i=0;i<countToGetStage.Count;i++)
            {
                if (countToGetStage[i].Stage == curStage)
                    return i;
            }
            return -1;
        }


        Name GetInlevelAchievementStage()
        {
            var lastLevel = GameLevelsManager.GetLastLevelForCompany(TypeCampaign.First);
            // On any scene other than the last scene of the First campaign, the stage is reported
            // as none, whatever the saved progress.
            if (lastLevel.sceneName != SceneManager.GetActiveSceneName()) return Name.Achievement_None;
            return GetAchievementStage();
        }

        public override void Reset()
        {
            seaWolfLevel = -1;
            Save();
        }

        public override void Save()
        {
            Save(seaWolfLevel.ToString());
        }

        public override Name GetAchievementStage()
        {
            var lastLevel=GameLevelsManager.GetLastLevelForCompany(TypeCampaign.First);
            if(DataManager.GetLevelInfo(lastLevel.sceneName).IsComplete)
            {
                var countStar = DataManager.GetCountStarInCompany(TypeCampaign.First);
                var countLevel = GameLevelsManager.GetCompanyLevelList(TypeCampaign.First).Count;
                // Example: 10 levels need all 30 stars for the second stage.
                if (countStar == countLevel * 3) return Name.Achievement_SeaWolf_2;
                return Name.Achievement_SeaWolf_1;
            }
            return Name.Achievement_None;
        }

        public override string GetNameAchievement()
        {
            return "SeaWolf";
        }

        public override void LoadAchievementData(string data)
        {
            if (data == string.Empty) return;
            seaWolfLevel = Int32.Parse(data);
        }


    }
}
public class SeaWolfAchievement:Pirates.Achievements.Extension.SeaWolfAchievementNm
{

}
