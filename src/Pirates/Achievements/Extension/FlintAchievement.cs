/*
 * Counts victory and defeat windows alike as finished attempts, and rewards each new stage the
 * count reaches. The CountDoneLevels setter runs CheckToAdd and then Save on every change, so
 * incrementing it is all a handler does. Only bestResult is saved; the attempt count starts again
 * at zero with each new instance.
 */
using System;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;
using Pirates.Achievements;
using UnityEngine;

namespace Pirates.Achievements.Extension
{
    public class FlintAchievementNm : BaseGameAchievement
    {
        private int bestResult;
        private int countDoneLevels;
        private int CountDoneLevels
        {
            get { return countDoneLevels; }
            set
            {
                countDoneLevels = value;
                CheckToAdd();
                Save();
            }
        }

        public override void Save()
        {
            Save(bestResult.ToString());
        }

        protected override void SybscribleToEvent()
        {
            Manager.MessageRegister<int>(this, Name.Show_VictoryWindow.ConvertToString(), OnAddAttemp);
            Manager.MessageRegister(this, Name.Show_DefeatWindow.ConvertToString(), OnAddAttemp);
        }

        void CheckToAdd()
        {
            // Counts at or below the best already rewarded are skipped. A higher count is rewarded
            // only when its stage index beats the best's: with counts 1, 2, 3, best 1 and count 2
            // reward stage 1.
            if (CountDoneLevels <= bestResult)
                return;
            int stageForResult = GetIndexStage(CountDoneLevels);
            int bestResultStage = GetIndexStage(bestResult);
            if (stageForResult <= bestResultStage) return;
            SendRewardMessage(stageForResult);
            bestResult = CountDoneLevels;
        }

        private void OnAddAttemp(int score)
        {
            OnAddAttemp();
        }
        private void OnAddAttemp()
        {
            CountDoneLevels++;
        }



        public override void Reset()
        {
            bestResult = 0;
            // Written to the field directly, so the setter's reward check and its extra save are
            // bypassed.
            countDoneLevels = 0;
            Save();
        }

        public override Name GetAchievementStage()
        {
            if (bestResult < countToGetStage[0].count)
                return Name.Achievement_None;

            return GetAchievementStage(GetIndexStage(bestResult));
        }

        public override string GetNameAchievement()
        {
            return "Flint";
        }

        public override void LoadAchievementData(string data)
        {
            if (data == string.Empty) return;
            bestResult = Int32.Parse(data);
        }
    }
}
public class FlintAchievement : Pirates.Achievements.Extension.FlintAchievementNm
{

}
