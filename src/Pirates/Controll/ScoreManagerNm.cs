/*
 * Keeps the level score and decides how the level ends. Start totals every DeathObject's score and
 * counts personages and bonuses. It then starts RiseScore, which moves earned points into Score in
 * steps of up to 500 so the shown score counts up. Killing the last personage starts the
 * all-killed path, and each shot checks whether balls ran out. Both paths end in
 * Show_VictoryWindow, which SaveVictory handles, or in defeat when personages remain.
 */
using System.Collections;
using System.Collections.Generic;
using static Obvobex.AGUI.Message.Manager;
using Obvobex.AGUI.Message;
using Obvobex.Vizio.Runtime;
using UnityEngine;
using Obvobex.AGUI.FSM;
using Pirates.Tool;

/// <summary>
/// Subclass outside the namespace with no members of its own.
/// </summary>
public class ScoreManager : Pirates.Controll.ScoreManagerNm{
	public ScoreManager(){}
}
namespace Pirates.Controll
{
	public class ScoreManagerNm : MonoBehaviour {
		/// <summary>
		/// Set in Awake and cleared in OnDestroy; GetCoutnenableStars reads it, so it needs a live
		/// instance.
		/// </summary>
		public static ScoreManagerNm Instance;
		/// <summary>
		/// Points earned but not yet moved into Score by RiseScore.
		/// </summary>
		int _realScore;
		bool isUsePowerWraps;

		public int Score {
			get{
				return score;
			}
			// Every assignment broadcasts UpdateScore, including each RiseScore step.
			set{
				score = value;
				Manager.MessageCall<int>(this,ScoreCmd.UpdateScore.ToString(),score);
			}
		}
		int score;

		/// <summary>
		/// Loaded from saved level info in Start, then raised whenever Score passes it.
		/// </summary>
		public static int HightScore = 0;

		public int personageScoreReward =0;
		
		int personageCount = 0;

		public int bonusCountStart = 0;
		public int bonusCountEnd = 0;

		/// <summary>
		/// Cap, in real-time seconds, on the wait in AfterAllKillWaiter.
		/// </summary>
		float MaxWaitTimeAfterAllDeath = 10;

		public int bonusReward = 0;

		int maxScore;

		void Awake(){
			Instance = this;
			UIMessages.Sight.SightShootReg(this,new AllInOne<int,Vector3,bool>(OnShootEvent),false);
			Manager.MessageRegister(this,Name.Click_SkipWaiter.ConvertToString(),delegate() {
				breakWaiter=true;
			});
			Manager.MessageRegister(this,Name.Shop_PurchaseSuccessful.ConvertToString(),delegate() {
				isUsePowerWraps = true;
			});
			Manager.MessageRegister<int>(this,Name.Show_VictoryWindow.ConvertToString(),SaveVictory);
		}

		void OnDestroy(){
			Instance = null;
		}
		
		IEnumerator Start(){
			Score = 0;
			personageCount = 0;
			UIMessages.GUI.DrawGameScoreLabelRegister(this,new AllInOne<Vector3,int,int>(OnChangeScore),false);
			// Находятся объекты имеющие компонент. 
			DeathObject[] dead = FindObjectsOfType(typeof(DeathObject)) as DeathObject[];
			if(dead != null){
				foreach( var item in dead){
					// Includes personage and bonus scores; SaveVictory uses this total as the star
					// ratio's denominator.
					maxScore += item.gameScore.score;
					if(item.personage){
						personageCount++;
						personageScoreReward+=item.gameScore.score;
					}
					if(item.objectType.isBonus){
						bonusCountStart++;
						bonusReward += item.gameScore.score;
					}
				}
			}
			bonusCountEnd = bonusCountStart;
			yield return null;
			// Read one frame after the counting above.
			HightScore = GameToolsFactory.Instanse.LevelScoreManager.GetLevelInfo(SceneManager.GetActiveSceneName()).Score;
			// Started by name so StopAllCoroutines on the end paths also halts it.
			StartCoroutine("RiseScore");
		}
		
		void OnChangeScore(Vector3 pos, int scoreCount,int scoreType)
		{
			
			_realScore += scoreCount;
			
			if(scoreType==(int)DeathObject.ScoreType.isPersonage){
				personageCount--;
				// Only personage scores count down; reaching exactly 0 starts the all-killed path.
				if(personageCount == 0){
					OnKillApPersonage();
				}
			}
		}
		
		IEnumerator RiseScore()
		{
			int step = 500;
			while(true){
				if(HightScore < Score) {HightScore = Score;}
				// Example: 1200 pending moves as 500, 500, then 200, across three 0.01 s ticks.
				if(_realScore > step){
					_realScore -= step;
					Score += step;
				}
				else if(_realScore > 0){
					Score += _realScore;
					_realScore = 0;
				}
				yield return new WaitForSeconds(0.01f);
			}
		}
		
		void OnShootEvent(int ballindex,Vector3 pos, bool bonus)
		{
			// Every shot starts its own check.
			StartCoroutine("CheckForEmpty");
		}

		IEnumerator CheckForEmpty()
		{
			// Waits one frame before asking whether any balls remain.
			yield return null;

			if(SceneResourseNm.Instanse.IsEmptyBalls)
			{
				float timeWait = GameLevelsManager.GetLevelForName(SceneManager.GetActiveSceneName()).timeBeforeLevelEnd;
				StartCoroutine("OnEmptyBalls",timeWait);
			}
		}

		IEnumerator OnEmptyBalls(float time)
		{
			MessageManager.SendMsg("ACHIV/NO MORE BALLS");
			Manager.MessageCall(this,Name.OnEmptyBalls.ConvertToString());
			bool waitfireObject = true;
			yield return null;	
			// Loops until no active body has a FiredObject still on fire; destroyed entries are
			// skipped.
			while(waitfireObject){
				List<Rigidbody> actRigs =UIMessages.GameState.ActiveBodysGetList();
				int count = actRigs.Count;
				waitfireObject = false;
				for(int i = 0; i < count; i++){
					if(actRigs[i] == null){continue;}
					FiredObject firedObject = actRigs[i].gameObject.GetComponent<FiredObject>();
					if(firedObject != null && firedObject.isOnFire){
						waitfireObject = true;
						break;
					}
				}
				yield return null;
			}

			// Then waits the level's timeBeforeLevelEnd before freezing bodies and their
			// FiredObject coroutines.
			yield return new WaitForSeconds(time);

			List<Rigidbody> list = UIMessages.GameState.ActiveBodysGetList();
			
			foreach(Rigidbody body in list){
				if(body == null){continue;}
				body.Sleep();
				FiredObject firedObject = body.gameObject.GetComponent<FiredObject>();
				if(firedObject){
					firedObject.StopAllCoroutines();
				}
			}
			// The result waits until every GUI window is closed.
			while(UIMessages.GUI.GUIWindowsOpen){yield return null;}
			// Remaining personages mean defeat; otherwise victory with the current Score.
			if(personageCount>0){
				UIMessages.GameState.GameDone = true;
				StartCoroutine(OnDefeat());
			}else{
				UIMessages.GameState.GameDone = true;
				UIMessages.GameState.ShowScoreCall(Score,true);
				Manager.MessageCall(this,Name.Show_VictoryWindow.ConvertToString(),Score);
			}
		}
		IEnumerator OnDefeat()
		{
			Manager.MessageCall(this,Name.Show_BeforeDefeat.ConvertToString());
			
			foreach(Rigidbody body in UIMessages.GameState.ActiveBodysGetList()){
				if(body == null){continue;}
				body.Sleep();
			}
			// The defeat window follows 6 seconds after the pre-defeat message.
			yield return new WaitForSeconds(6f);
			UIMessages.GameState.ShowScoreCall(Score);
			Manager.MessageCall(this,Name.Show_DefeatWindow.ConvertToString());
		}

		void OnKillApPersonage()
		{	
			// Stops the out-of-balls path so only the all-killed path ends the level.
			StopCoroutine("OnEmptyBalls");

			MessageManager.SendMsg("ACHIV/KILL ALL ENEMY",SceneResourseNm.Instanse.LevelBalls.Count);

			Manager.MessageCall (this, Name.enemies_onDeathAll.ConvertToString());


			StartCoroutine("AfterAllKillWaiter",0.2f);
		}

		bool breakWaiter;
		IEnumerator AfterAllKillWaiter(float time)
		{			
			// Kinematic bodies are dropped from the active list so they cannot hold up the wait
			// below.
			UIMessages.GameState.ActiveBodysGetList().ForEach(
				delegate(Rigidbody body) {
					if(body != null && body.isKinematic){
						UIMessages.GameState.ActiveBodyRemove(body);
					}
				});
			float timeDone = Time.realtimeSinceStartup + MaxWaitTimeAfterAllDeath;
			// Waits while bodies move, windows are open or points are pending. Ends early after
			// MaxWaitTimeAfterAllDeath real seconds or when Click_SkipWaiter sets breakWaiter.
			while((UIMessages.GameState.ActiveBodysCount()>0 || (UIMessages.GUI.GUIWindowsOpen || _realScore!=0))){
				if(Time.realtimeSinceStartup>timeDone || breakWaiter){break;}
				yield return null;
			}
			
			yield return new WaitForSeconds(time);
			// With balls left, a ship sequence plays first; otherwise victory is shown directly.
			if(!SceneResourseNm.Instanse.IsEmptyBalls){
				StartCoroutine("ShowLivePiratsAsBalls");
			}
			else{
				// Stopping RiseScore here means the pending points are added in one go.
				StopAllCoroutines();
				Score += _realScore;
				_realScore = 0;
				UIMessages.GameState.GameDone = true;
				UIMessages.GameState.ShowScoreCall(Score, true);
				Manager.MessageCall(this, Name.Show_VictoryWindow.ConvertToString(),Score);
			}
			
		}
		
		IEnumerator ShowLivePiratsAsBalls()
		{
			UIMessages.GameState.GameDone = true;
			TwoFingersZoom twz = FindObjectOfType(typeof(TwoFingersZoom)) as TwoFingersZoom;
			twz.ResetToStartPos();
			ShipBrain ship = FindObjectOfType(typeof(ShipBrain)) as ShipBrain;
			// Waits for a coroutine run on the ShipBrain, then flushes pending points and shows
			// victory.
			yield return ship.StartCoroutine("АццкиеПляски");
			StopAllCoroutines();
			Score += _realScore;
			_realScore = 0;
			UIMessages.GameState.ShowScoreCall(Score, true);
			Manager.MessageCall(this,Name.Show_VictoryWindow.ConvertToString(),Score);
		}
		
		
		
		// The won level's result: best score and stars saved (which opens the next level), the level's coins rewarded.
		void SaveVictory(int victoryScore)
		{
			string levelName = SceneManager.GetActiveSceneName();
			aLevelMemory levelMemory = GameToolsFactory.Instanse.LevelScoreManager;
			LevelDataInfo saved = levelMemory.GetLevelInfo(levelName);
			// Only a better score replaces the saved one.
			levelMemory.SaveLevelscore(levelName, Mathf.Max(victoryScore, saved.Score));
			// Stars come from victoryScore/maxScore, or 1 when maxScore is 0, and never drop below
			// the saved stars. Example: 8000 of 10000 gives 0.8, checked against the settings
			// coefficients.
			levelMemory.SetCountStars(levelName, Mathf.Max(GetCoutnenableStars(maxScore > 0 ? (float)victoryScore / maxScore : 1f), saved.Stars));
			int rewardCoins = SceneResourseNm.Instanse.GetRewardCoinsToLevel();
			GameToolsFactory.GetCoinManager().AddCoins(rewardCoins);
			Manager.MessageCall<int>(this,ScoreCmd.UpdateRewardCoins.ToString(),rewardCoins);
			DefeatWindowHanlder.SetNextLevelState(true, this);
		}

		public static int GetCoutnenableStars(float destroedCoef)
		{
			// After any Shop_PurchaseSuccessful during this manager's life, a victory earns 0
			// stars; SaveVictory still keeps earlier saved stars.
			if(Instance.isUsePowerWraps){
				return 0;
			}
			// Comparisons are strict, so a ratio equal to the three-star coefficient gives 2
			// stars.
			if(destroedCoef > GameSettings.GetThreeStarCoeff())
				return 3;
			if(destroedCoef > GameSettings.GetTwoStarCoeff())
				return 2;
			return 1;
		}
	}
}
