/*
 * Counts a streak of wins on levels not yet used, and rewards each stage the streak newly reaches.
 * A victory on a new level marks it used and extends the streak. A defeat, restart or return to
 * the main menu marks the current level used and resets the streak, so a lost level can no longer
 * add to it. The streak, the best result and the used-level list are saved together.
 */
using System;
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;
using Pirates.Achievements;
using UnityEngine;

namespace Pirates.Achievements.Extension
{
    public class StrategistAchievementNm : BaseGameAchievement
    {
        /// <summary>
        /// -1 means no stage has been reached, and GetIndexStage(-1) gives -1. So with a first
        /// threshold of 1, the first win is rewarded.
        /// </summary>
        private int BestResult = -1;
        private int CurrentResult;
        private List<string> usesLevels = new List<string>();

        public override Name GetAchievementStage()
        {
            if (BestResult == -1)
                return Name.Achievement_None;

            return GetAchievementStage(GetIndexStage(BestResult));
        }

        protected override void SybscribleToEvent()
        {
            Manager.MessageRegister<int>(this, Name.Show_VictoryWindow.ConvertToString(), OnWinHandler);
            Manager.MessageRegister(this, Name.Show_DefeatWindow.ConvertToString(), OnLostHandler);
            Manager.MessageRegister(this, Name.Click_RestartLevel.ConvertToString(), OnLostHandler);
            Manager.MessageRegister(this, Name.LoadMainMenu.ConvertToString(), OnLostHandler);
        }

        public override void Reset()
        {
            CurrentResult = 0;
            BestResult = -1;
            usesLevels.Clear();
            Save();
        }

        public override void Save()
        {

            using (var writer = new GObjectWriter2(null))
            {
                writer.WriteInt32(CurrentResult);
                writer.WriteInt32(BestResult);
                writer.WriteObject2(usesLevels);

                Save(writer.ToString());
            }
        }

        private void OnWinHandler(int score)
        {
            // A win on an already used level is ignored entirely, and the streak is kept.
            if (!IsCanUseThisLevel()) return;
            UseThisLevel();
            IncrementLevel();
            Save();
        }

        private void OnLostHandler()
        {
            UseThisLevel();
            CurrentResult = 0;
            Save();
        }

        private bool IsCanUseThisLevel()
        {
            return !IsLevelUse(SceneManager.GetActiveSceneName());
        }

        private void UseThisLevel()
        {
            string curLevel = SceneManager.GetActiveSceneName();
            // Repeated calls add a level only once.
            if (IsLevelUse(curLevel)) return;
            usesLevels.Add(curLevel);
        }

        private bool IsLevelUse(string levelName)
        {
            for (int i = 0; i < usesLevels.Count; i++)
            {
                if (usesLevels[i] == levelName)
                    return true;
            }
            return false;
        }

        private void IncrementLevel()
        {
            CurrentResult++;
            int stageResult=GetIndexStage(CurrentResult);
            int bestResultStage=GetIndexStage(BestResult);
            // Example with counts 1, 2, 3: going from 1 to 2 wins moves the stage from 0 to 1, so
            // best becomes 2 and stage 1 is rewarded.
            if(stageResult<=bestResultStage) return;
            BestResult = CurrentResult;
            SendRewardMessage(stageResult);
        }

        public override string GetNameAchievement()
        {
            return "Strateg";
        }

        public override void LoadAchievementData(string stringData)
        {
            if (stringData == string.Empty) return;
            using (var reader = new GObjectReader2(Convert.FromBase64String(stringData)))
            {
                usesLevels.Clear();
                // Reads in the order Save wrote: current, best, then the list.
                CurrentResult = reader.ReadInt32();
                BestResult = reader.ReadInt32();
                usesLevels = (List<string>)reader.ReadObject2();
            }
        }
    }
}
public class StrategistAchievement : Pirates.Achievements.Extension.StrategistAchievementNm
{

}
