/*
 * Gives the scene's main GUI object a static handle to per-level data and scene services. Values
 * such as the ball pool, score cap, sight hindrance and reward coins are read through the level
 * manager for the active scene name, and some are cached on first use. Awake registers message
 * handlers for debug unlocks, clearing scores, sight changes, returning to the main menu and the
 * version check. Start broadcasts the application-start message at the end of the frame and
 * ensures the achievement manager exists. Cameras and the audio source are found or created
 * lazily.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Assets.AGUI.Scripts.AMessages;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;
using Obvobex.Vizio.Runtime.AContainers;
using Pirates.Achievements;
using Pirates.Achievements.Extension;

namespace Pirates.Tool
{
    /// <summary>
    /// Класс - доступ к локальным ресурсам:
    /// префабы, ресурсы, прочие не сервисные фишки.
    /// </summary>
    public class SceneResourseNm : MonoBehaviour
    {
        /// <summary>
        /// Build version string compared with the stored one in CheckVersion; when it is empty, the
        /// check is skipped.
        /// </summary>
        public string version;
        static SceneResourseNm instanse;
        /// <summary>
        /// Awake sets the instance; before that, the getter looks up the object tagged "MainGUI"
        /// and caches its component.
        /// </summary>
        public static SceneResourseNm Instanse
        {
            get
            {
                if (instanse == null)
                {
                    instanse = GameObject.FindGameObjectWithTag("MainGUI").GetComponent<SceneResourseNm>();
                }
                return instanse;
            }
        }

        public CannonBallsSceneController SceneController
        {
            get
            {
				return GameLevelsManager.GetSceneController();
            }
        }

        List<CannonBallsSceneController.Scene> GameLevels
        {
            get
            {
                return GameLevelsManager.GameLevels;
            }
           
        }

        /// <summary>
        /// Cache of the active level's balls; Awake clears it so it is rebuilt from level data.
        /// </summary>
        List<CannonBallsSceneController.Ball> levelBalls;
        public List<CannonBallsSceneController.Ball> LevelBalls
        {
            get 
            {
                if (levelBalls != null)
                {
                    return levelBalls;
                }

                levelBalls = new List<CannonBallsSceneController.Ball>();
                // Copies the ball references of the level whose scene name matches the active
                // scene.
                levelBalls.AddRange(GameLevels.Find(c => c.sceneName == SceneManager.GetActiveSceneName()).ballsPool);

                // A level with no balls gets a one-ball pool written back into the level data, so
                // later reads find it too.
                if (levelBalls == null|| levelBalls.Count == 0)
                {
                    levelBalls =
                    GameLevels.Find(c => c.sceneName == SceneManager.GetActiveSceneName()).ballsPool =
                    new List<CannonBallsSceneController.Ball>() {new CannonBallsSceneController.Ball() { count = 1}};
                }
                // Ball is a class, so these entries are shared with the level's pool, and
                // resetting every count to 1 changes the level data too.
                foreach (var el in levelBalls)
                {
                    el.count = 1;
                }
                return levelBalls;
            }
        }

        public bool IsEmptyBalls
        {
            get
            {
                // True when no ball has a positive count, e.g. counts 0 and 0 give true and counts
                // 0 and 1 give false.
                return !LevelBalls.Exists(c => c.count > 0);
            }
        }

        public static List<GameObject> OnTargetSounds
        {
            get
            {
                return GameLevelsManager.GetSceneController().OnTargetSounds;
            }
        }

        /// <summary>
        /// The value -1 means not yet read; the controller's value is fetched on first access and
        /// cached.
        /// </summary>
        int maxActiveScore = -1;
        public int MaxActiveScore
        {
            get
            {
                if (maxActiveScore == -1)
                {
                    maxActiveScore = GameLevelsManager.GetSceneController().maxActiveScore;
                }
                return maxActiveScore;
            }
        }



        Camera guiCamera;
        Camera gameCamera;
        Camera sight;

        [SerializeField]
        GameObject SightHUDPanel;
        GameObject _SightHUDPanel;

        /// <summary>
        /// Clearing the ball cache and taking the instance here, before any Start runs, lets other
        /// objects use fresh level data in their Start.
        /// </summary>
        private void Awake()
        {
            levelBalls = null;
            instanse = this;
            // Forces the local z position to 0 while keeping x and y.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.ClearAllScore), ClearAllScore);
            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.UnlockAllScenes), UnlockAllScenes);
            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.UnlockAllXXX), SetAllStars);

            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.ChangeSightToOff), SightDisabled);
            // The sight state callback starts a coroutine that sends Sight_Disabled when the sight
            // turns off.
            UIMessages.Sight.SightChangeStateReg(this, SightOffSendMessages, false);

            // Every gun shot is forwarded as the ShootIsDone message.
            UIMessages.Ship.OnGunShotRegister(this, 
                ()=> { 	Manager.MessageCall(this, MessageNamesExtender.ConvertToString(Name.ShootIsDone)); }
                 , false);

            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.LoadMainMenu), LoadMainMenu);
            Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.OnApplicationStart), CheckVersion);
        }

		public int GetRewardCoinsToLevel()
		{

			return SceneController.RewardCoinsToLevel;

		}

		public float GetHindranceSight()
		{
			return GameLevelsManager.GetLevelForName(SceneManager.GetActiveSceneName()).hindranceSight;
		}

        void OnDestroy()
        {
            // Unregisters the clear-score, unlock-scenes, sight-off and main-menu handlers when
            // the object is destroyed.
            Manager.MessageUnRegister(this, MessageNamesExtender.ConvertToString(Name.ClearAllScore), ClearAllScore);
            Manager.MessageUnRegister(this, MessageNamesExtender.ConvertToString(Name.UnlockAllScenes), UnlockAllScenes);
            Manager.MessageUnRegister(this, MessageNamesExtender.ConvertToString(Name.ChangeSightToOff), SightDisabled);
            Manager.MessageUnRegister(this, MessageNamesExtender.ConvertToString(Name.LoadMainMenu), LoadMainMenu);
        }

        private void Start()
        {
            // The sight HUD starts hidden whenever a panel is assigned.
            if (SightHUDPanel != null)
            {
                SightHUDState = false;
            }
                
            // Scenes other than build index 0 start or pause music from the saved audio setting.
            if (Application.loadedLevel != 0)
            {
                EnableMusik = UIMessages.AudioSetting.music;
            }

            StartCoroutine(OnAppStartInvoker());
			// Creates the persistent achievement manager if it does not exist yet.
			AchievementManagerNm.GetInstanse();
        }

		[ContextMenu("Test buy")]
        public void TestBuyCampaign()
        {
            GameToolsFactory.Instanse.LevelScoreManager.OpenTypeCampaignLevels(TypeCampaign.First);
        }

        IEnumerator OnAppStartInvoker()
        {
            // Waiting until the end of the frame lets every object's Start run before the start
            // message goes out.
            yield return new WaitForEndOfFrame();
            Manager.MessageCall(this, Name.OnApplicationStart.ToString());
        }

        void OnDisable()
        {
        }


        void LoadMainMenu()
        {
            StartCoroutine(waiter());
        }

        /// <summary>
        /// At the end of the frame, clears every camera to black, then loads the main screen scene.
        /// </summary>
        IEnumerator waiter()
        {
            yield return new WaitForEndOfFrame();
            Camera[] cams = UnityEngine.Object.FindObjectsOfType(typeof(Camera)) as Camera[];
            foreach (Camera cam in cams)
            {
                cam.backgroundColor = Color.black;
                cam.DoClear();
            }
            SceneManager.Instance.LoadLevel("MainScreen_new");
        }

        void SightDisabled()
        {
            UIMessages.Sight.SightChangeStateCall(false);
        }

        void SightOffSendMessages(bool state)
        {
            // Unity's null check is true for a destroyed component, so a callback arriving after
            // destruction starts no coroutine.
            if (this == null) return;

            StartCoroutine(SightOffSendMessagesDelay(state));
        }
        IEnumerator SightOffSendMessagesDelay(bool state)
        {
            // Waits 0.2 seconds; only a switch to off sends Sight_Disabled, and a switch to on
            // sends nothing.
            yield return new WaitForSeconds(0.2f);
            if (!state)
            {
                Manager.MessageCall(this, MessageNamesExtender.ConvertToString(Name.Sight_Disabled));
            }
        }

        /// <summary>
        /// Debug unlock: opens every level, fills every star and adds 999 coins.
        /// </summary>
        void UnlockAllScenes()
        {
            LevelScoreManager.UnlockAllLevels();
            SetAllStars();
            GameToolsFactory.GetCoinManager().AddCoins(999);
        }

		void ClearAllScore ()
		{
            LevelScoreManager.ClearAllScore();
		}

        /// <summary>
        /// Each camera getter finds its camera by tag on first use and caches it; a destroyed
        /// camera is looked up again.
        /// </summary>
        public Camera GuiCamera
        {
            get
            {
                if (guiCamera == null)
                {
                    guiCamera = GameObject.FindGameObjectWithTag("GUI_Camera").GetComponent<Camera>();
                }
                return guiCamera;
            }
        }

        public Camera GameCamera
        {
            get
            {
                if (gameCamera == null)
                {
                    gameCamera = GameObject.FindGameObjectWithTag("GUI_CameraAround").GetComponent<Camera>();
                }
                return gameCamera;
            }
        }

        public Camera SightCamera
        {
            get
            {
                if (sight == null)
                {
                    sight = GameObject.FindGameObjectWithTag("Game_SightCamera").GetComponent<Camera>();
                }
                return sight;
            }
        }

        /// <summary>
        /// Write-only toggle for the sight HUD panel; it does nothing when no panel is assigned.
        /// </summary>
        public bool SightHUDState
        {
            set
            {
                if (SightHUDPanel != null)
                {
                    SightHUDPanel.SetActive(value);
                }
            }
        }

        AudioSource _audio;
        /// <summary>
        /// Returns the object's AudioSource, adding one when none exists, so the music setters
        /// always have a source.
        /// </summary>
        AudioSource Audio
        {
            get
            {
                if (_audio==null) _audio = GetComponent<AudioSource>();
                if (_audio == null) _audio = gameObject.AddComponent<AudioSource>();
                return _audio;
            }
        }

        /// <summary>
        /// True plays and false pauses, so turning music back on resumes from the paused position.
        /// </summary>
        public bool EnableMusik
        {
            set
            {
                if (value)
                {
                    Audio.Play();
                }
                else
                {
                    Audio.Pause();
                }
            }
        }

        void CheckVersion()
        {
            if (version == string.Empty) return;
            // Any difference from the stored version wipes all saved preferences once; storing the
            // new version makes later launches skip the wipe.
            if (PlayerPrefs.GetString("versoin",string.Empty).Equals(version)) return;
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("versoin", version);
        }

        aLevelMemory LevelScoreManager
        {
            get
            {
                return GameToolsFactory.Instanse.LevelScoreManager;
            }
        }

        public void SetAllStars()
        {
            // For every campaign in the list, the level score manager, cast to LevelDataList,
            // fills all stars of that campaign.
            foreach (Compaign id in GameLevelsManager.GetCompaignList())
            {
                (LevelScoreManager as LevelDataList).SetAllStars(id.typeCampaign);
            }
        }

		[ContextMenu("Clear prefs")]
		public void ClearPrefs()
		{
			// Resets the geolocation achievement before the wipe, then deletes all saved
			// preferences.
			GeolocationAchievementNm.Instance.Reset();
			PlayerPrefs.DeleteAll();
		}

		[ContextMenu("Get Money")]
		public void GetMoney()
		{
			// Editor context-menu helper that adds 1500 coins through the coin manager.
			GameToolsFactory.GetCoinManager().AddCoins(1500);
		}
    }
} 
