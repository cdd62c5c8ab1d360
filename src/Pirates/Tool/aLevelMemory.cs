/*
 * Defines per-level progress records and the abstract store that saves and queries them. LevelData
 * holds changeable scores, stars and used power items, and it derives its level and campaign
 * numbers from the scene name. LevelDataInfo is a read-only view built from a LevelData plus open
 * and complete flags supplied by the store.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pirates.Tool
{
	public  class LevelData
	{
		public LevelData(){}
        public LevelData(string levelName) { Init(levelName); }

		public string LevelName; 
		public int LevelScore;
		public int CountStars;
		public bool IsOpen;
        public List<TypeItem> usedPowerWraps = new List<TypeItem>();

        public int NumberLevel {get; private set;}
		public int NumberCompany {get; private set;}
		public TypeCampaign typeLevel { get; private set; }
		public TypeCampaign typeGeoPoint { get; private set; }

		/// <summary>
		/// Splits the name on '_', so "Level_3_2" gives NumberLevel 3 and NumberCompany 2. A name
		/// with fewer than three parts or a non-numeric part throws. The exception is logged and
		/// the later fields keep their defaults, but LevelName is always set first.
		/// </summary>
		public void Init (string levelName)
		{
			try
			{
				LevelName = levelName;

				NumberLevel = int.Parse(LevelName.Split ('_') [1]);
				NumberCompany = int.Parse(LevelName.Split ('_') [2]);

                typeLevel = GameLevelsManager.GetLevelForName(LevelName).typeLevel;
                typeGeoPoint = GameLevelsManager.GetLevelForName(LevelName).typeGeoPoint;
			} 
			catch(System.Exception ex) {
				Debug.Log("Wrong scene name format " + ex.Message);
			}
		}
	}

    /// <summary>
    /// Contract for the level progress store; GameToolsFactory uses a LevelDataList as its
    /// implementation.
    /// </summary>
    public abstract class aLevelMemory
    {
        public abstract void  SaveLevelscore(string levelName, int score);
        public abstract void SetCountStars(string levelName, int countStar);
        public abstract void SetUsedPowerWraps(string levelName, List<TypeItem> UsedPowerWrap);


        public abstract void OpenTypeCampaignLevels(TypeCampaign openLevel);
        public abstract void UnlockAllLevels();
        public abstract void ClearAllScore();

        public abstract bool IsLastLevelInCompany(string levelName);

        public abstract int GetCountStarInCompany(TypeCampaign typeCampaign);
        public abstract int GetCountScoreInCompany(TypeCampaign typeCampaign);
        public abstract bool IsAllStarsComplete(TypeCampaign typeCampaign);
		public abstract void OpenGeolocation(TypeCampaign typeGeolication);

		public abstract LevelDataInfo GetLevelInfo(string levelName);

        public abstract string GetFirstCompanyLevelName(TypeCampaign typeCampaign);

    }


    public class LevelDataInfo{

        public List<TypeItem> usedPowerWraps = new List<TypeItem>();
        
        /// <summary>
        /// The open and complete states come from the arguments, not from data.IsOpen.
        /// </summary>
        public LevelDataInfo(LevelData data, bool isLevelOpen,bool isComplete){

            LevelName = data.LevelName;
            Score = data.LevelScore;
            Stars = data.CountStars;
            IsOpen = isLevelOpen;

            typeLevel = data.typeLevel;
            typeGeoPoint = data.typeGeoPoint;

            IsComplete = isComplete;
            // Reuses data's list object, so later changes to that list show through this view.
            usedPowerWraps = data.usedPowerWraps;
        }
       
        public string LevelName {get; private set;}
        public int Score {get; private set;}
        public int Stars {get; private set;}
        public bool IsOpen {get; private set;}
        public bool IsComplete{ get; private set;}

        public TypeCampaign typeLevel { get; private set; }
        public TypeCampaign typeGeoPoint { get; private set; }
    }

    

}
