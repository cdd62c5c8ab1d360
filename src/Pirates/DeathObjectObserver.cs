/*
 * Records each ObjectDamageInfo sent with an OnObjectDamage message. When the victory window or
 * Show_DefeatWindow2 is shown, it writes four counts to text fields: destroyed blocks, destroyed
 * treasures, killed personages and saved balls. Reward coins text is set separately from
 * UpdateRewardCoins messages.
 */
using System;
using System.Collections.Generic;
using static Obvobex.AGUI.Message.Manager;
using Obvobex.AGUI.Message;
using UnityEngine;
using Pirates.Controll;

namespace Pirates{
	/// <summary>
	/// Payload of OnObjectDamage: the object's score type, its score and whether it died.
	/// </summary>
	[System.Serializable]
	public class ObjectDamageInfo{
		public DeathObject.ScoreType typeObject;
		public int score;
		public bool died;
	}
	public class DeathObjectObserverNm : MonoBehaviour
	{
		public AccessTextScript blocs;
		public AccessTextScript treasure;
		public AccessTextScript personage;
		public AccessTextScript balls;

		public AccessTextScript rewardCoins;

		public List<ObjectDamageInfo> damageInfoList = new List<ObjectDamageInfo>();
		protected void Awake(){
			
			// Discards any inspector-serialized entries so only this session's reports count.
			damageInfoList.Clear();
			Manager.MessageRegister<ObjectDamageInfo>(this,DamageObserverCmd.OnObjectDamage.ToString(),ObjectDamageHandler);
			Manager.MessageRegister<int>(this,ScoreCmd.UpdateRewardCoins.ToString(),delegate(int reward) {
				rewardCoins.SetText(reward.ToString());
			});
			Manager.MessageRegister(this,Name.Show_DefeatWindow2.ConvertToString(),UpdateStatistic);
			Manager.MessageRegister<int>(this,Name.Show_VictoryWindow.ConvertToString(),delegate(int obj0) {
				UpdateStatistic();
			});
		}
		
		void UpdateStatistic()
		{
			ShowStatistic();
		}
		
		void ObjectDamageHandler(ObjectDamageInfo damageInfo)
		{
			// Every report is appended, so the same object reported twice counts twice.
			damageInfoList.Add(damageInfo);
		}
		
		
		public int CountSaveBalls()
		{
			return damageInfoList.FindAll(delegate (ObjectDamageInfo c) {
				// Saved balls count whether or not died is set; the other counts need died true.
				return c.typeObject == DeathObject.ScoreType.isSaveBall;
			}).Count;
		}
		public int CountTreasure()
		{

			return damageInfoList.FindAll(delegate (ObjectDamageInfo c) {
				return c.typeObject == DeathObject.ScoreType.isTreasure && c.died;
			}).Count;

		}
		
		public int CountKillPersonage()
		{
			return damageInfoList.FindAll(delegate (ObjectDamageInfo c) {
				return c.typeObject == DeathObject.ScoreType.isPersonage && c.died;
			}).Count;
		}
		
		public int CountBlocks()
		{
			return damageInfoList.FindAll(delegate (ObjectDamageInfo c) {
				return c.typeObject == DeathObject.ScoreType.isObject && c.died;
			}).Count;
		}

		
		
		
		void ShowStatistic()
		{
			blocs.SetText(""+CountBlocks());
			treasure.SetText(""+CountTreasure());
			personage.SetText(""+CountKillPersonage());
			balls.SetText(""+CountSaveBalls());
		}
	}
}

/// <summary>
/// Subclass outside the namespace with no members of its own.
/// </summary>
public class DeathObjectObserver : Pirates.DeathObjectObserverNm{
	public DeathObjectObserver(){}
}
