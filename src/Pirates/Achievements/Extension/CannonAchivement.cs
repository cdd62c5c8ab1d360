/*
 * Tracks a streak of OnSaveBalls wins and keeps the best streak that reached a new stage. A
 * defeat, restart, main-menu or defeat-window message resets the streak. IncrementLevel only
 * raises bestResult and sets a flag; the reward is sent once, when the victory window appears.
 * Only bestResult is saved, so the streak starts at zero whenever this object is created.
 */
using System;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;
using Pirates.Achievements;
using UnityEngine;

namespace Pirates.Achievements.Extension
{
    public class CannoneerAchievementNm : BaseGameAchievement
    {

        private bool updateAchievement;
        private int bestResult;
        private int currentResult;

        public override Name GetAchievementStage()
        {
            if (bestResult < countToGetStage[0].count)
                return Name.Achievement_None;

            return GetAchievementStage(GetIndexStage(bestResult));
        }

        protected override void SybscribleToEvent()
        {
            Manager.MessageRegister(this, Name.OnSaveBalls.ConvertToString(), OnWinHandler);
            Manager.MessageRegister(this, Name.OnEmptyBalls.ConvertToString(), OnLostHandler);
            Manager.MessageRegister(this, Name.Click_RestartLevel.ConvertToString(), OnLostHandler);
            Manager.MessageRegister(this, Name.LoadMainMenu.ConvertToString(), OnLostHandler);
            Manager.MessageRegister(this, Name.Show_DefeatWindow.ConvertToString(), OnLostHandler);
            Manager.MessageRegister<int>(this, Name.Show_VictoryWindow.ConvertToString(), UpdateAchievement);
        }

        private void UpdateAchievement(int score)
        {
            // The flag is consumed here, so one stage gain yields exactly one reward message.
            if (!updateAchievement) return;
            updateAchievement = false;
            SendRewardMessage(GetIndexStage(currentResult));
        }

        private void OnWinHandler()
        {
            currentResult++;
            if (currentResult > bestResult)
                IncrementLevel();
            Save();
        }

        private void OnLostHandler()
        {
            currentResult = 0;
            Save();
        }

        private void IncrementLevel()
        {
            int stageForResult=GetIndexStage(currentResult);
            int bestResultStage=GetIndexStage(bestResult);
            // Example with counts 1, 2, 3: best 1 (stage 0) and current 2 (stage 1) raise best to
            // 2. With best 3 and current 5, both are stage 2, so best stays 3.
            if(stageForResult<=bestResultStage) return;
            bestResult = currentResult;
            updateAchievement = true;
        }

        public override void Reset()
        {
            bestResult = 0;
            currentResult = 0;
            Save();
        }

        public override void Save()
        {
            using (var writer = new GObjectWriter2(null))
            {
                writer.WriteInt32(bestResult);

                 Save(writer.ToString());
            }
            
        }

        public override string GetNameAchievement()
        {
            return "Cannoneer";
        }

        public override void LoadAchievementData(string stringData)
        {
            // With no saved data, Reset zeroes both counts and writes them back.
            if(stringData ==string.Empty)
            {
                Reset();
                return;
            }


            using (var reader = new GObjectReader2(Convert.FromBase64String(stringData)))
            {
                bestResult = reader.ReadInt32();
            }

          
        }
    }
}

/// <summary>
/// An unnamespaced subclass that adds nothing to CannoneerAchievementNm.
/// </summary>
public class CannoneerAchievement:Pirates.Achievements.Extension.CannoneerAchievementNm
{
    
}
