/*
 * Keeps per-level progress (score, stars, open flag, used power wraps) for each level the level
 * manager lists, stored in PlayerPrefs as one Base64 string of the serialized list. Loading reads
 * that string, adds entries for listed levels that have none, drops entries for levels no longer
 * listed, saves, then sorts by campaign and level number. Each setter finds one entry by name,
 * changes it and saves at once. A level counts as complete when its score is nonzero. A campaign
 * level is open when it is first, flagged open, or the entry before it in the sorted list is
 * complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Linq;
using Obvobex.AGUI;
using Obvobex.AGUI.Serialization;

namespace Pirates.Tool
{
	public class LevelDataList:aLevelMemory
	{
		/// <summary>
		/// PlayerPrefs key for the saved list; with a different key, existing progress would not be
		/// found and loading would take the first-start path.
		/// </summary>
		private const string KEY = "Sco5";
		/// <summary>
		/// Sorted by LevelComparer after each load; IsCampainLevelOpen and IsLastLevelInCompany
		/// depend on this order.
		/// </summary>
		private List<LevelData> Data = new List<LevelData>();
		public LevelDataList(){
			LoadData ();
		}
		
		/// <summary>
		/// Writes the whole list to bytes, then Base64-encodes them because PlayerPrefs stores
		/// strings.
		/// </summary>
		private string Serialize()
		{
			using (GObjectWriter2 stream = new GObjectWriter2(null))
			{
				stream.WriteObject2(Data);
				byte[] data = stream.ToArray();
				return Convert.ToBase64String(data);
			}
		}
		/// <summary>
		/// Replaces Data entirely, then passes every read entry through Init with its own stored
		/// name before it is used.
		/// </summary>
		private void Deserialise(string stringData)
		{
			using (GObjectReader2 stream = new GObjectReader2(Convert.FromBase64String(stringData)))
			{			
				Data = (List<LevelData> )stream.ReadObject2();
				foreach(var levelData in Data) {
					levelData.Init(levelData.LevelName);	
				}
			}
		}
		private void SaveData(){
			PlayerPrefs.SetString (KEY, Serialize());
			PlayerPrefs.Save ();
		}
		private void LoadData(){
			
			string stringValue = PlayerPrefs.GetString (KEY, string.Empty);
			// An empty value means nothing is saved yet or prefs were cleared, so the first-start
			// message is sent and Data keeps its current contents.
			if(string.IsNullOrEmpty(stringValue)) {
				Obvobex.AGUI.Message.Manager.MessageCall(this, Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.GAME_FIRST_START));
				Debug.Log("GAME_FIRST_START");
			} else {
				Deserialise(stringValue);	
			}

			// Ensures every level known to the manager has an entry; new ones are created from the
			// scene name alone.
			foreach(var compaign in GameLevelsManager.GameLevels) {
				IsLevelExist(compaign.sceneName);	
			}
			
			List<CannonBallsSceneController.Scene> levelList = GameLevelsManager.GameLevels;
			// Iterates a copy so entries can be removed from Data during the loop.
			foreach (LevelData levelData in Data.ToArray()) {	
				if(levelList.Exists(c=>c.sceneName == levelData.LevelName)) continue;
				Data.Remove(levelData);
			}	
			// Saves before sorting, so the stored order is unsorted; every load sorts again.
			SaveData ();
			Data.Sort(new LevelComparer());
		}		
		public override void ClearAllScore()
		{
			// Deletes every PlayerPrefs key, not only this one; the reload then rebuilds fresh
			// entries and sends the first-start message again.
			PlayerPrefs.DeleteAll();
			Data.Clear();
			LoadData();
		}		
		/// <summary>
		/// Adds an entry only when none with this name exists, so repeated calls create no
		/// duplicates.
		/// </summary>
		private void IsLevelExist(string levelName){
			if (this.GetLevelForName (levelName) != null) {
				return;
			}
			Data.Add (new LevelData (levelName));
		}
		/// <summary>
		/// Returns the first entry with that name, or null when there is none.
		/// </summary>
		private LevelData GetLevelForName(string levelName){
			return Data.Find(c=>c.LevelName == levelName);
		}
		/// <summary>
		/// Returns 0 when the name is not found, the same value as the first index.
		/// </summary>
		private int GetIndexForName(string levelName){	
			for (int i = 0; i < Data.Count; i++) {
				if(Data[i].LevelName == levelName) {
					return i;	
				}	
			}
			return 0;
		}		
		/// <summary>
		/// A level scored 0 counts as incomplete.
		/// </summary>
		private bool isLevelComplete(string levelName){
			LevelData level = GetLevelForName (levelName);
			return level.LevelScore != 0;
		}		
		public override void SaveLevelscore(string levelName,int score){
			LevelData level = GetLevelForName (levelName);
			level.LevelScore = score;
			SaveData();
			// After saving, posts the summed score of all campaigns from the manager's campaign
			// list.
			GameCenterCore.Instance.PostScores(this.GetAllCampaignScore());
		}		
		public override void SetCountStars(string levelName,int  countStar){
			LevelData level = GetLevelForName (levelName);
			level.CountStars = countStar;
			SaveData ();
		}		
		/// <summary>
		/// Replaces the stored list's contents rather than appending to them.
		/// </summary>
		public override void SetUsedPowerWraps(string levelName,List<TypeItem> UsedPowerWrap){
			GetLevelForName (levelName).usedPowerWraps.Clear ();
			GetLevelForName (levelName).usedPowerWraps.AddRange (UsedPowerWrap);
			SaveData ();
		}		
		/// <summary>
		/// Chooses the rule by the campaign category of the level's typeLevel; any other category
		/// counts as closed.
		/// </summary>
		private bool isLevelOpen(string levelName){	
			LevelData levelData = GetLevelForName (levelName);
			TypeCompaignLevel type = GameLevelsManager.GetTypeCompaignLevel (levelData.typeLevel);	
			switch (type) {
			case TypeCompaignLevel.GEO:return CheckGeoCampaignToOpen(levelData);			
			case TypeCompaignLevel.Compaign:return CheckCompaignLevelToOpen(levelData);
			case TypeCompaignLevel.Bonus:return CheckBonusCompaignToOpen(levelData);
			default: return false;
			}
		}	
		private bool CheckCompaignLevelToOpen(LevelData curLevel){
			// Level number 1 is always open; others use the previous-level rule only if their
			// typeLevel is a listed campaign.
			if(IsFirstCampainLevel(curLevel)) return true;
			if(IsCompainTypeLevel(curLevel)) return IsCampainLevelOpen(curLevel);
			return false;
		}	
		/// <summary>
		/// Bonus levels are keyed by typeGeoPoint; for example, BonusFirst opens only when every
		/// level of campaign First has a nonzero score.
		/// </summary>
		private bool CheckBonusCompaignToOpen(LevelData curLevel){
			switch (curLevel.typeGeoPoint) {
			case TypeCampaign.BonusFirst: return IsCompanyComplete(TypeCampaign.First);
			case TypeCampaign.BonusSecond: return IsCompanyComplete(TypeCampaign.Second);
			case TypeCampaign.BonusThird: return IsCompanyComplete(TypeCampaign.Third);			
			default: return false;
			}
		}		
		private bool CheckGeoCampaignToOpen(LevelData curLevel){
			return curLevel.IsOpen;
		}		
		private bool IsFirstCampainLevel(LevelData curLevel){
			return curLevel.NumberLevel == 1;
		}
		
		public override string GetFirstCompanyLevelName (TypeCampaign typeCampaign)
		{
			return  GetCompanyList (typeCampaign).Find(c=>c!=null).LevelName;
		}
		private bool IsCompainTypeLevel(LevelData curLevel){
			return GameLevelsManager.GetCompaignList().Exists(c=>c.typeCampaign == curLevel.typeLevel);
		}
		/// <summary>
		/// Uses the entry just before this one in sorted Data; for example, an entry at index 5
		/// opens when index 4 has a nonzero score.
		/// </summary>
		private bool IsCampainLevelOpen(LevelData curLevel){
			if (curLevel.IsOpen)
				return true;
			int i = GetIndexForName (curLevel.LevelName) - 1;
			return isLevelComplete (Data[i].LevelName);
		}
		
		public override bool IsLastLevelInCompany (string levelName)
		{
			TypeCampaign typeCampaign = GetLevelForName (levelName).typeLevel;			
			// Takes the last entry of the same campaign in the sorted list.
			LevelData levelData = Data.FindLast(c=>c.typeLevel == typeCampaign);
			return levelData.LevelName.Equals(levelName);
		}		
		/// <summary>
		/// Opens every level and resets its score and stars to 0, so all levels then count as
		/// incomplete.
		/// </summary>
		public override void UnlockAllLevels ()
		{
			foreach (LevelData levelData in Data) {
				levelData.LevelScore = 0;
				levelData.CountStars = 0;
				levelData.IsOpen = true;
			}	
			SaveData();
		}		
		public override void OpenTypeCampaignLevels (TypeCampaign openTypeLevels)
		{
			// Opens geo points of this type first, then the campaign's regular levels
			// (typeGeoPoint none); the data is saved by both steps before the done message is
			// sent.
			OpenGeoPointLevels(openTypeLevels);
			var list = Data.FindAll (c => c.typeLevel == openTypeLevels && c.typeGeoPoint == TypeCampaign.none);
			foreach (LevelData levelData in list) {
				levelData.IsOpen = true;
			}	
			SaveData();
			SceneManager.Instance.SendMessageAsDelay (ACCESS.Message.MessageName.Shop_PurcharaseOpetLevelsDone);
		}	
		private void OpenGeoPointLevels(TypeCampaign openTypePoint)	{
			var  list = Data.FindAll (c => c.typeGeoPoint == openTypePoint);
			foreach (LevelData levelData in list) {
				levelData.IsOpen = true;
			}	
			SaveData();
		}		
		public override int GetCountStarInCompany (TypeCampaign typeCampaign)
		{
			// AllGeo sums stars over every campaign in the GEO category instead of one campaign.
			if (typeCampaign == TypeCampaign.AllGeo) return GetCountStarInGeo ();
			int count = 0;
			List<LevelData> list = this.GetCompanyList (typeCampaign);
			foreach (LevelData levelData in list) {
				count += levelData.CountStars;
			}
			return count;
		}		
		public override int GetCountScoreInCompany (TypeCampaign typeCampaign)
		{
			if (typeCampaign == TypeCampaign.AllGeo) return GetGeoScore ();
			int count = 0;
			List<LevelData> list = this.GetCompanyList (typeCampaign);
			foreach (LevelData levelData in list) {
				count += levelData.LevelScore;
			}
			return count;
		}		
		/// <summary>
		/// Collects the levels of each campaign in the given category, grouped in campaign-info
		/// order.
		/// </summary>
		private List<LevelData> GetLevelsListForTypeCompaign(TypeCompaignLevel typeCompaignLevel)	{
			List<Compaign> compaignList = GameLevelsManager.GetAllCompaignInfo().FindAll(c=>c.type == typeCompaignLevel);
			List<LevelData> list = new List<LevelData>();
			foreach (Compaign compaign in compaignList) {
				list.AddRange(Data.FindAll(c=>c.typeLevel == compaign.typeCampaign));
			}			
			return list;
		}		
		/// <summary>
		/// For listed campaigns, entries with a geo point are excluded; other types include every
		/// entry with that typeLevel.
		/// </summary>
		private List<LevelData> GetCompanyList(TypeCampaign typeCampaign){		
			if(GameLevelsManager.GetCompaignList().Exists(c=>c.typeCampaign == typeCampaign)) {
				return Data.FindAll(c=>c.typeLevel == typeCampaign && c.typeGeoPoint == TypeCampaign.none);
			} else {
				return Data.FindAll(c=>c.typeLevel == typeCampaign);
			}
		}		
		private int GetGeoScore(){	
			int count = 0;
			var list = GetLevelsListForTypeCompaign (TypeCompaignLevel.GEO);
			foreach (var levelData in list) {
				count += levelData.LevelScore;
			}
			return count;
		}		
		private int GetCountStarInGeo(){
			int count = 0;
			var list = GetLevelsListForTypeCompaign (TypeCompaignLevel.GEO);
			foreach (var levelData in list) {
				count += levelData.CountStars;
			}
			return count;
		}		
		public int GetNumberLevel(string levelName){
			return GetLevelForName(levelName).NumberLevel;		
		}		
		public override bool IsAllStarsComplete (TypeCampaign typeCampaign)	{
			// Allows three stars per level; for example, 10 levels need at least 30 stars.
			int maxStars = GetCompanyList(typeCampaign).Count*3;			
			return GetCountStarInCompany(typeCampaign) >= maxStars;
		}		
		private bool IsCompanyComplete(TypeCampaign typeCampaign){
			List<LevelData> levels = GetCompanyList(typeCampaign);
			foreach(LevelData level in levels) {
				if(!isLevelComplete(level.LevelName)) return false;			
			}
			return true;		
		}		
		public void SetAllStars(TypeCampaign typeCampaign){
			List<LevelData> levels = GetCompanyList(typeCampaign);
			// Goes through SetCountStars, so data is saved once per level.
			foreach(LevelData level in levels) {
				SetCountStars(level.LevelName, 3);
			}
		}		
		public override void OpenGeolocation(TypeCampaign typeGeolication)	{
			List<LevelData> levels = Data.FindAll(c=>c.typeLevel == typeGeolication);
			foreach(LevelData level in levels) {
				level.IsOpen = true;
			}
			SaveData();
		}		
		public override LevelDataInfo GetLevelInfo(string levelName) {
			// Bundles the entry with its computed open and complete states.
			return new LevelDataInfo(GetLevelForName(levelName), isLevelOpen(levelName), isLevelComplete(levelName));
		}		
		private int GetAllCampaignScore() {
			List<Compaign> campaigns = GameLevelsManager.GetCompaignList ();
			int totalScore = 0;
			for(int i = 0, count = campaigns.Count; i < count; ++i){
				totalScore += GetCountScoreInCompany(campaigns[i].typeCampaign);
			}
			return totalScore;
		}
		/// <summary>
		/// Orders by campaign number, then level number; for example, (1, 5) comes before (2, 1).
		/// </summary>
		private class LevelComparer:IComparer<LevelData>
		{
			public int Compare(LevelData l1, LevelData l2)
			{
				if (l1.NumberCompany < l2.NumberCompany)
				{
					return -1;
				} else if (l1.NumberCompany > l2.NumberCompany)
				{
					return 1;
				} else 
				{
					return l1.NumberLevel.CompareTo (l2.NumberLevel);
				}
				
			}
		}
	}
	/// <summary>
	/// Holds one purchasable unlock: the price and its currency type, the campaign type it unlocks,
	/// a description and localization entries.
	/// </summary>
	[Serializable]
	public class UnlockLevelItem
	{
		public float price;
		public TypeMoney money;
		public TypeCampaign unlock;
		public string description;
		public List<SerializationData> localization;
	}
}
