/*
 * Records each level finished with every Treasure-tagged object gone, and grants stages by how
 * many distinct levels are on that list. Treasures are counted on each level load; a level that
 * starts with none never registers the victory handler, so it never counts. The level list is
 * serialised for storage and restored from Base64 data.
 */
using System;
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;
using Pirates.Achievements;
using UnityEngine;

namespace Pirates.Achievements.Extension
{
    public class CorsairAchievementNm : BaseGameAchievement
    {

        private List<string> completeLevels = new List<string>();
        private int StartCountTreasure;

        protected override void SybscribleToEvent()
        {
            StartCountTreasure = GetCountTreasure();
            if (StartCountTreasure <= 0) return;
            Manager.MessageRegister<int>(this, Name.Show_VictoryWindow.ConvertToString(), OnWinHandler);
        }

        public override void Reset()
        {
            completeLevels.Clear();
            Save();
        }

        int GetCountTreasure()
        {
            return GameObject.FindGameObjectsWithTag("Treasure").Length;
        }

        private void OnWinHandler(int score)
        {
            int curCountTreasure = GetCountTreasure();
            // Any treasure still in the scene means the level does not count.
            if (curCountTreasure > 0) return;
            AddAchievLevel(SceneManager.GetActiveSceneName());
        }

        void AddAchievLevel(string levelName)
        {
            // A replayed level is ignored. Example with counts 1, 2, 3: going from 1 to 2 levels
            // moves the stage from 0 to 1, so stage 1 is rewarded. Going from 3 to 4 levels stays
            // at stage 2 and sends nothing.
            if (isLevelComplete(levelName)) return;
            int curStage=GetIndexStage(completeLevels.Count);
            completeLevels.Add(levelName);
            int nextStage = GetIndexStage(completeLevels.Count);
            if (curStage < nextStage) SendRewardMessage(nextStage);
            Save();
        }

        bool isLevelComplete(string levelName)
        {
            for (int i = 0; i < completeLevels.Count; i++)
            {
                if (completeLevels[i] == levelName)
                    return true;
            }
            return false;
        }

        public override void Save()
        {
            using (var writer = new GObjectWriter2(null))
            {
                writer.WriteObject2(completeLevels);
                Save(writer.ToString());
            }
        }

        public override Name GetAchievementStage()
        {
            if (completeLevels.Count < countToGetStage[0].count)
                return Name.Achievement_None;

            return GetAchievementStage(GetIndexStage(completeLevels.Count));
        }

        public override string GetNameAchievement()
        {
            return "Corsair";
        }

        public override void LoadAchievementData(string stringData)
        {
            // Empty data leaves the current list in place.
            if (stringData == string.Empty) return;
            using (var reader = new GObjectReader2(Convert.FromBase64String(stringData)))
            {
                completeLevels.Clear();
                completeLevels = (List<string>)reader.ReadObject2();
            }
        }
    }
}

public class CorsairAchievement:Pirates.Achievements.Extension.CorsairAchievementNm{}
