/*
 * A shared base for staged, counter-driven achievements. countToGetStage maps thresholds to stage
 * names, GetIndexStage turns a count into a stage index, and SendRewardMessage announces a reached
 * stage with a key made of the campaign, the achievement name and the 1-based stage, joined by
 * underscores. Subclasses store their state through Save(string).
 */
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using UnityEngine;

public delegate void OnLevelWasLoadedDelegate();

namespace Pirates.Achievements
{
    public abstract class BaseGameAchievement : BaseAchievement
    {

        public List<GameAchievementInfo> countToGetStage = new List<GameAchievementInfo>() {
		    new GameAchievementInfo(Name.Achievement_None,1),
            new GameAchievementInfo(Name.Achievement_None,2),
            new GameAchievementInfo(Name.Achievement_None,3)
	    };

        public string description;

        protected int GetIndexStage(int countScore)
        {
            // Gives the index of the last threshold not above the score, or -1 if there is none.
            // With the default counts 1, 2, 3, a score of 2 gives 1, 5 gives 2 and 0 gives -1, so
            // thresholds must rise.
            return countToGetStage.FindLastIndex(c => (c.count <= countScore));
        }

        protected Name GetAchievementStage(int curIndex)
        {
            return countToGetStage[curIndex].Stage;
        }

        protected void SendRewardMessage(int curIndex)
        {
            AchievementManagerNm.GetInstanse().RewardAchievementMessage(GetAchievementStage(curIndex));
            string campaignName = GameLevelsManager.GetTypeCampainForName(SceneManager.GetActiveSceneName()).ToString();
            AchievementManagerNm.GetInstanse().OnRewardAchievement(campaignName + "_" + GetNameAchievement() + "_" + (curIndex + 1));
        }

        public void Save(string data)
        {
            AchievementManagerNm.GetInstanse().SaveAchievement(GetNameAchievement(), data);
        }

        public abstract Name GetAchievementStage();
        public abstract string GetNameAchievement();
        public abstract void LoadAchievementData(string data);
    }
}
