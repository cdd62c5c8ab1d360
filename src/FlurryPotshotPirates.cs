/*
 * Reports game events to Flurry Analytics on Android and controls one top banner ad space.
 * StartSession opens the Flurry session and logs a first-launch event once per install, using a
 * PlayerPrefs flag. It also adds two scene-load listeners: one registers message handlers for
 * victory, defeat, restart, bonus shots, shop and achievement messages; the other logs each level
 * start and records the active scene and its start time. The handlers read shared static state
 * (ActiveScene, LevelStartTime, LastPurchase) and fill reusable argument dictionaries before each
 * logEvent call. A purchase is logged in two steps: a shop click or message sets LastPurchase,
 * then a success message logs it.
 */
using System.Collections.Generic;

using Obvobex.AGUI.Message;
using Pirates.Tool;
using UnityEngine;

/// <summary>
/// All state lives in static fields; the single instance serves only as the owner object passed to
/// message registration and the target of the scene-load listeners.
/// </summary>
public class FlurryPotshotPirates
{
	#region APIKey
	private const string APIKey = "YOUR_FLURRY_API_KEY";	
	#endregion
	#region SessionStart
	private const string SessionStart = "GameSession";
	#endregion
	#region FirstLaunch
	/// <summary>
	/// Only the presence of this PlayerPrefs key is checked; the stored value is never read back.
	/// </summary>
	private const string NotFirstLaunchKey = "FlurryStaticstics_NotFirstLaunch";
	private const string FirstLaunch = "FirstLaunch";
	private const string FirstLaunchArgs_DeviceModel = "DeviceModel";
	private const string FirstLaunchArgs_DeviceName = "DeviceName";
	private const string FirstLaunchArgs_DeviceType = "DeviceType";
	private const string FirstLaunchArgs_DeviceUID = "DeviceUniqueIdentifier";
	private const string FirstLaunchArgs_OperatingSystem = "OperatingSystem";
	#endregion
	#region LevelPlay
	private const string LevelPlay = "LevelPlayed";
	private const string LevelPlayArgs_Level = "LevelName";
	private const string LevelPlayArgs_Replay = "IsReplayedInThisSession";
	#endregion
	#region LevelLose
	private const string LevelLose = "LevelDefeat";
	private const string LevelLoseArgs_Level = "LevelName";
	private const string LevelLoseArgs_Time = "LevelPlayTime";
	private const string LevelLoseArgs_ShotsLeft = "ShotsLeft";
	#endregion
	#region LevelWin
	private const string LevelWin = "LevelVictory";
	private const string LevelWinArgs_Level = "LevelName";
	private const string LevelWinArgs_Time = "LevelPlayTime";
	private const string LevelWinArgs_Score = "Score";
	private const string LevelWinArgs_ShotsLeft = "ShotsLeft";
	#endregion
	#region LevelRestart
	private const string LevelRestart = "LevelRestart";
	private const string LevelRestartArgs_Level = "LevelName";
	private const string LevelRestartArgs_Time = "LevelPlayTime";
	private const string LevelRestartArgs_ShotsLeft = "ShotsLeft";
	#endregion
	#region BuyPowerUp
	private const string BuyPowerUp = "BuyPowerUp";
	private const string BuyPowerUpArgs_PowerUpName = "PowerUpName";
	private const string BuyPowerUpArgs_Level = "LevelName";
	private const string BuyPowerUpArgs_ShotsLeft = "ShotsLeft";
	#endregion
	#region InAppPurchases
	private const string InAppPurchase = "InAppPurchase";
	private const string InAppPurchaseArgs_PurchaseType = "PurchaseType";

	/// <summary>
	/// Format pattern for coin purchase labels, e.g. string.Format with 2000 gives "2000 coins".
	/// </summary>
	private const string InAppPurchaseArgs_PurchaseType_CoinsBase = "{0} coins";
	private const string InAppPurchaseArgs_PurchaseType_AllGeo = "AllGeolocations";
	#endregion
	#region InAppPurchasesFirstPurchase
	private const string InAppFirstPurchase = "UniquePayingUser";
	private const string InAppFirstPurchaseArgs_LevelName = "LevelName";
	private const string InAppFirstPurchaseArgs_PurchaseType = "PurchaseType";
	private const string InAppFirstPurchaseArgs_SessionTime = "SessionTime";
	#endregion
	#region FirstInAppPurchaseCheck
	/// <summary>
	/// Presence-only PlayerPrefs key, like NotFirstLaunchKey, that keeps the first-purchase event
	/// to one per install.
	/// </summary>
	private const string NotFirstPuchaseKey = "NotFirstPuchase";
	#endregion

	#region Achievments
	#region AchievementAquired
	private const string AchievementAquired = "AchievementAquired";
	private const string AchievementAquiredArgs_Name = "AchievementName";
	private const string AchievementAquiredArgs_Level = "LevelName";
	private const string AchievementAquiredArgs_SessionTime = "SessionTime";
	#endregion
	#endregion

	#region AdSpaces

	/// <summary>
	/// Index shared by AdSpace, AdPlacement, AdTimeout and AdStatus, for use with ShowAdWithIndex
	/// and HideAdWithIndex.
	/// </summary>
	public const int CommonTopBannerIndex = 0;

	#endregion

	#region PrivateFields

	/// <summary>
	/// Created at type initialization; the private constructor stops other code from making more
	/// instances.
	/// </summary>
	private static FlurryPotshotPirates instance = new FlurryPotshotPirates();

	/// <summary>
	/// These dictionaries are created lazily by the matching properties and reused for every event,
	/// so each log call overwrites values in place, and any key a handler does not set keeps its
	/// previous value.
	/// </summary>
	private static Dictionary<string, string> levelPlayArgs;
	private static Dictionary<string, string> levelLoseArgs;
	private static Dictionary<string, string> levelWinArgs;
	private static Dictionary<string, string> levelRestartArgs;
	private static Dictionary<string, string> buyPowerUpArgs;

	private static Dictionary<string, string> inAppPurchaseArgs;
	/// <summary>
	/// In-memory copy of the first-purchase flag. StartSession loads it from PlayerPrefs, and the
	/// first successful purchase sets it so the first-purchase event is not sent again.
	/// </summary>
	private static bool NotFirstPuchase = false;
	private static Dictionary<string, string> inAppFirstPurchaseArgs;

	private static Dictionary<string, string> achievementAquiredArgs;

	/// <summary>
	/// Time.time at the last level load; SceneTime measures from here.
	/// </summary>
	private static float LevelStartTime = 0;
	/// <summary>
	/// Name of the last loaded scene whose name contains "level". It is empty until such a scene
	/// loads, and it is used both for the replay check and as the level name in every event.
	/// </summary>
	private static string ActiveScene = string.Empty;
	/// <summary>
	/// Purchase label set when a purchase starts and read when the success message arrives; null
	/// until the first purchase starts.
	/// </summary>
	private static string LastPurchase;

    /// <summary>
    /// When false, PayCoins does nothing.
    /// </summary>
    public static bool canbuy = true;

	private static bool adsEnabled = true;

	/// <summary>
	/// AdSpace, AdPlacement and AdTimeout are parallel arrays, so entry i of each describes the
	/// same ad space; AdStatus is sized from AdSpace to match.
	/// </summary>
	private static string[] AdSpace = new[] { "COMMON_TOP_BANNER_ADSPACE" };

	private static FlurryAdPlacement[] AdPlacement = new[] { FlurryAdPlacement.AFTER_LOAD };

	private static long[] AdTimeout = new[] { 2500L };

	/// <summary>
	/// True while an ad for that space has been displayed and not yet removed, so ShowAdWithIndex
	/// removes the old ad before displaying a new one.
	/// </summary>
	private static bool[] AdStatus = new bool[AdSpace.Length];

	/// <summary>
	/// Makes sure the ad event handlers are subscribed and ads are fetched only once, even if
	/// StartSession runs again after StopSession.
	/// </summary>
	private static bool adsInit = false;

	private static uint lastIndex;
	#endregion

	#region Ctor

	private FlurryPotshotPirates()
	{
	}
	#endregion

	#region Properties

	public static FlurryPotshotPirates Instance
	{
		// Falls back to creating an instance if the static field is null.
		get { return instance ?? (instance = new FlurryPotshotPirates()); }
	}

	private static Dictionary<string, string> LevelPlayArgs
	{
		get
		{
			// First access creates the dictionary with every key preset to an empty string, so
			// later writes through the indexer only replace values.
			return levelPlayArgs ?? (levelPlayArgs = new Dictionary<string, string>
			{
				{ LevelPlayArgs_Level, string.Empty },
				{ LevelPlayArgs_Replay, string.Empty }
			});
		}
	}

	private static Dictionary<string, string> LevelLoseArgs
	{
		get
		{
			return levelLoseArgs ?? (levelLoseArgs = new Dictionary<string, string>
			{
				{ LevelLoseArgs_Level, string.Empty },
				{ LevelLoseArgs_Time, string.Empty },
				{ LevelLoseArgs_ShotsLeft, string.Empty }
			});
		}
	}

	private static Dictionary<string, string> LevelWinArgs
	{
		get
		{
			return levelWinArgs ?? (levelWinArgs = new Dictionary<string, string>
			{
				{ LevelWinArgs_Level, string.Empty },
				{ LevelWinArgs_Time, string.Empty },
				{ LevelWinArgs_Score, string.Empty },
				{ LevelWinArgs_ShotsLeft, string.Empty }
			});
		}
	}

	private static Dictionary<string, string> LevelRestartArgs
	{
		get
		{
			return levelRestartArgs ?? (levelRestartArgs = new Dictionary<string, string>
			{
				{ LevelRestartArgs_Level, string.Empty },
				{ LevelRestartArgs_Time, string.Empty },
				{ LevelRestartArgs_ShotsLeft, string.Empty }
			});
		}
	}

	private static Dictionary<string, string> BuyPowerUpArgs
	{
		get
		{
			return buyPowerUpArgs ?? (buyPowerUpArgs = new Dictionary<string, string>
			{
				{ BuyPowerUpArgs_Level, string.Empty },
				{ BuyPowerUpArgs_PowerUpName, string.Empty },
				{ BuyPowerUpArgs_ShotsLeft, string.Empty }
			});
		}
	}

	private static Dictionary<string, string> InAppPurchaseArgs
	{
		get
		{
			// Same lazy creation as the properties above, written as an assignment; the result is
			// identical.
			return inAppPurchaseArgs = inAppPurchaseArgs ?? new Dictionary<string, string>
			{
				{ InAppPurchaseArgs_PurchaseType, string.Empty }
			};
		}
	}

	private static Dictionary<string, string> InAppFirstPurchaseArgs
	{
		get
		{
			return inAppFirstPurchaseArgs = inAppFirstPurchaseArgs ?? new Dictionary<string, string>
			{
				{ InAppFirstPurchaseArgs_LevelName, string.Empty },
				{ InAppFirstPurchaseArgs_PurchaseType, string.Empty },
				{ InAppFirstPurchaseArgs_SessionTime, string.Empty }
			};
		}
	}

	private static Dictionary<string, string> AchievementAquiredArgs
	{
		get
		{
			return achievementAquiredArgs = achievementAquiredArgs ?? new Dictionary<string, string>
			{
				{ AchievementAquiredArgs_Name, string.Empty },
				{ AchievementAquiredArgs_Level, string.Empty },
				{ AchievementAquiredArgs_SessionTime, string.Empty }
			};
		}
	}


	/// <summary>
	/// True from StartSession until StopSession.
	/// </summary>
	public static bool SessionStarted { get; private set; }

	private static string SceneTime
	{
		// Seconds since the level started, as text, e.g. Time.time 95.5 with LevelStartTime 80
		// gives "15.5". Before any level scene has loaded, LevelStartTime is 0, so this is the
		// time since the app started.
		get { return (Time.time - LevelStartTime).ToString(); }
	}

	private static string ShotsLeft
	{
		get
		{
			// Returns "0" when no SceneResourseNm instance exists; otherwise returns the number of
			// entries in its LevelBalls.
			var activescene = SceneResourseNm.Instanse;
			if (activescene == null)
				return 0.ToString();

			return activescene.LevelBalls.Count.ToString();
		}
	}

	#endregion

	#region PublicMethods


	public static void StartSession(bool enableDebugAds)
	{
		// A session resumed within 1000 ms of going to the background continues the same Flurry
		// session.
		FlurryAndroid.setContinueSessionMillis(1000);
		FlurryAndroid.onStartSession(APIKey, true, enableDebugAds);

		FlurryAndroid.setUserID(SystemInfo.deviceUniqueIdentifier);
		// Logged as a timed event; StopSession closes it with endTimedEvent.
		FlurryAndroid.logEvent(SessionStart, true);

		// Read before the key is written below, so only the very first launch sees false.
		var notFirstLaunch = PlayerPrefs.HasKey(NotFirstLaunchKey);

		// Loaded here so OnInAppPurchaseSuccess knows whether a purchase was ever made on this
		// install.
		NotFirstPuchase = PlayerPrefs.HasKey(NotFirstPuchaseKey);
		if (!notFirstLaunch)
		{
			// The key is written before logging, so later launches never report a first launch
			// again.
			PlayerPrefs.SetString(NotFirstLaunchKey, bool.TrueString);
			var firstLaunchArgs = new Dictionary<string, string>
			{
				{ FirstLaunchArgs_DeviceModel, SystemInfo.deviceModel},
				{ FirstLaunchArgs_DeviceName, SystemInfo.deviceName },
				{ FirstLaunchArgs_DeviceType, SystemInfo.deviceType.ToString() },
				{ FirstLaunchArgs_DeviceUID, SystemInfo.deviceUniqueIdentifier },
				{ FirstLaunchArgs_OperatingSystem, SystemInfo.operatingSystem },
			};

			FlurryAndroid.logEvent(FirstLaunch, firstLaunchArgs, false);
		}

		// Both listeners run on every level load, so message handlers are registered for each
		// scene and each level scene logs a LevelPlayed event.
		SceneManager.AddOnLevelWasLoadListner(Instance.SubscribeHandlers);
		SceneManager.AddOnLevelWasLoadListner(Instance.OnLevelWasLoaded);

		if (!adsInit)
		{
			FlurryAndroidManager.adAvailableForSpaceEvent += FlurryAndroidManagerOnAdAvailableForSpaceEvent;
			FlurryAndroidManager.adNotAvailableForSpaceEvent += FlurryAndroidManagerOnAdNotAvailableForSpaceEvent;
			FlurryAndroidManager.onAdClosedEvent += FlurryAndroidManagerOnOnAdClosedEvent;
			FlurryAndroidManager.onApplicationExitEvent += FlurryAndroidManagerOnOnApplicationExitEvent;
			FlurryAndroidManager.onRenderFailedEvent += FlurryAndroidManagerOnOnRenderFailedEvent;
			FlurryAndroidManager.spaceDidFailToReceiveAdEvent += FlurryAndroidManagerOnSpaceDidFailToReceiveAdEvent;
			FlurryAndroidManager.spaceDidReceiveAdEvent += FlurryAndroidManagerOnSpaceDidReceiveAdEvent;

			// Requests ads for each space with its matching placement, so the banner can be shown
			// later by index.
			for (int i = 0, length = AdSpace.Length; i < length; i++)
			{
				FlurryAndroid.fetchAdsForSpace(AdSpace[i], AdPlacement[i]);
			}

			adsInit = true;
		}
		SessionStarted = true;
	}

	public static void StopSession()
	{
		// Closes the timed GameSession event before the session ends, so Flurry records its
		// duration.
		FlurryAndroid.endTimedEvent(SessionStart);
		FlurryAndroid.onEndSession();
		SessionStarted = false;
	}
	#endregion

	#region Base Interaction

	/// <summary>
	/// Registers every handler with Instance as owner. The victory message carries the int score,
	/// and the unlock message carries a TypeCampaign.
	/// </summary>
	private void SubscribeHandlers()
	{
		Manager.MessageRegister<int>(Instance, Name.Show_VictoryWindow.ConvertToString(), OnShowVictoryWindow);
		Manager.MessageRegister(Instance , Name.Show_DefeatWindow.ConvertToString(), OnShowDefeatWindow);

		Manager.MessageRegister(Instance , Name.Click_RestartLevel.ConvertToString(), OnRestartLevel);

		Manager.MessageRegister<TypeCampaign>(Instance , ShopCommand.BuyUnlock.ToString(), OnBuyUnlock);
		Manager.MessageRegister(Instance , ShopCommand.BuyAllGeolocation.ToString(), OnBuyAllGeolocation);

		Manager.MessageRegister(Instance, Name.Shop_PurchaseSuccessful.ConvertToString(), OnInAppPurchaseSuccess);

		Manager.MessageRegister(Instance, Name.Click_BonusShoot_Craken.ConvertToString(), OnCraken);
		Manager.MessageRegister(Instance, Name.Click_BonusShoot_Triple.ConvertToString(), OnTriple);
		Manager.MessageRegister(Instance, Name.Click_BonusShoot_Turell.ConvertToString(), OnTurell);

		Manager.MessageRegister(Instance, Name.Achievement_Cannoneer_1.ConvertToString(), OnCannoneer_1Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Cannoneer_2.ConvertToString(), OnCannoneer_2Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Cannoneer_3.ConvertToString(), OnCannoneer_3Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Corsair_1.ConvertToString(), OnCorsair_1Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Corsair_2.ConvertToString(), OnCorsair_2Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Corsair_3.ConvertToString(), OnCorsair_3Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Flint_1.ConvertToString(), OnFlint_1Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Flint_2.ConvertToString(), OnFlint_2Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Flint_3.ConvertToString(), OnFlint_3Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_SeaWolf_1.ConvertToString(), OnSeaWolf_1Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_SeaWolf_2.ConvertToString(), OnSeaWolf_2Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Strategist_1.ConvertToString(), OnStrategist_1Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Strategist_2.ConvertToString(), OnStrategist_2Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_Strategist_3.ConvertToString(), OnStrategist_3Aquired);
		Manager.MessageRegister(Instance, Name.Achievement_OpenLocation.ConvertToString(), OnOpenLocationAquired);
	}
	#endregion

	#region Level Interaction

	private void OnLevelWasLoaded()
	{
		var loadedLevelName = SceneManager.GetActiveSceneName();
		// Only scenes whose lowercased name contains "level" count. "Level_03" passes; "MainMenu"
		// does not, which leaves ActiveScene and LevelStartTime unchanged.
		if (!string.IsNullOrEmpty(loadedLevelName) && loadedLevelName.ToLower().Contains("level"))
		{
			LevelPlayArgs[LevelPlayArgs_Level] = loadedLevelName;
			// Compares against the previous ActiveScene before it is updated below. Loading
			// "Level_03" right after "Level_03" gives "True"; loading it after "Level_02" gives
			// "False".
			LevelPlayArgs[LevelPlayArgs_Replay] = (loadedLevelName == ActiveScene).ToString();

			// Logged as a timed event; the victory and defeat handlers close it with
			// endTimedEvent.
			FlurryAndroid.logEvent(LevelPlay, LevelPlayArgs, true);

			ActiveScene = loadedLevelName;
			LevelStartTime = Time.time;
		}
	}


	private void OnShowDefeatWindow()
	{
		LevelLoseArgs[LevelLoseArgs_Level] = ActiveScene;
		LevelLoseArgs[LevelLoseArgs_Time] = SceneTime;
		LevelLoseArgs[LevelLoseArgs_ShotsLeft] = ShotsLeft;

		FlurryAndroid.logEvent(LevelLose, LevelLoseArgs, false);
		// Closes the timed LevelPlayed event opened in OnLevelWasLoaded, after the defeat itself
		// has been logged.
		FlurryAndroid.endTimedEvent(LevelPlay);
	}

	private void OnShowVictoryWindow(int score)
	{
		LevelWinArgs[LevelWinArgs_Level] = ActiveScene;
		LevelWinArgs[LevelWinArgs_Score] = score.ToString();
		LevelWinArgs[LevelWinArgs_Time] = SceneTime;
		LevelWinArgs[LevelWinArgs_ShotsLeft] = ShotsLeft;

		FlurryAndroid.logEvent(LevelWin, LevelWinArgs, false);

		// Closes the timed LevelPlayed event, the same as on defeat.
		FlurryAndroid.endTimedEvent(LevelPlay);
	}

	private void OnRestartLevel()
	{
		LevelRestartArgs[LevelRestartArgs_Level] = ActiveScene;
		LevelRestartArgs[LevelRestartArgs_Time] = SceneTime;
		LevelRestartArgs[LevelRestartArgs_ShotsLeft] = ShotsLeft;
        FlurryAndroid.logEvent(LevelRestart, LevelRestartArgs, false);
	}


	/// <summary>
	/// Uses the item's nameType text as the power-up name; otherwise it works like LogBuyPowerUp.
	/// </summary>
	private void OnBuyPowerUp(Item item)
	{
		var type = item.nameType.ToString();

		BuyPowerUpArgs[BuyPowerUpArgs_Level] = ActiveScene;
		BuyPowerUpArgs[BuyPowerUpArgs_PowerUpName] = type;
		BuyPowerUpArgs[BuyPowerUpArgs_ShotsLeft] = ShotsLeft;

		FlurryAndroid.logEvent(BuyPowerUp, BuyPowerUpArgs, false);
	}


	/// <summary>
	/// Each bonus-shot click logs a fixed power-up name, with the current level and remaining
	/// shots, through LogBuyPowerUp.
	/// </summary>
	private void OnCraken()
	{
		LogBuyPowerUp(ActiveScene, "Craken", ShotsLeft);
	}

	private void OnTriple()
	{
		LogBuyPowerUp(ActiveScene, "Triple", ShotsLeft);
	}

	private void OnTurell()
	{
		LogBuyPowerUp(ActiveScene, "Turell", ShotsLeft);
	}


	/// <summary>
	/// Fills the shared BuyPowerUpArgs dictionary and sends it as a BuyPowerUp event.
	/// </summary>
	private static void LogBuyPowerUp(string level, string powerupName, string shotsLeft)
	{
		BuyPowerUpArgs[BuyPowerUpArgs_Level] = level;
		BuyPowerUpArgs[BuyPowerUpArgs_PowerUpName] = powerupName;
		BuyPowerUpArgs[BuyPowerUpArgs_ShotsLeft] = shotsLeft;

		FlurryAndroid.logEvent(BuyPowerUp, BuyPowerUpArgs, false);
	}

	#endregion

	#region InAppPurchases


	/// <summary>
	/// Starts payment id 0, then records the label that OnInAppPurchaseSuccess will log when the
	/// success message arrives.
	/// </summary>
	private void OnInAppPurchaseClick_200()
	{
		Debug.LogError("Pay Test0");
		PayCoins(0);
		Debug.LogError("Pay Test4");
		LastPurchase = string.Format(InAppPurchaseArgs_PurchaseType_CoinsBase, 300);
	}

	/// <summary>
	/// Calls a Java method named "Pay" on the current Unity Android activity, passing the id as
	/// text (e.g. 2 becomes "2"); nothing is called while canbuy is false.
	/// </summary>
	public void PayCoins(int id)
	{
        if(canbuy)
        {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
        jo.Call("Pay", id.ToString());
        }
        }
	}

	private void OnInAppPurchaseClick_500()
	{
		PayCoins(1);
		LastPurchase = string.Format(InAppPurchaseArgs_PurchaseType_CoinsBase, 600);
		
	}

	private void OnInAppPurchaseClick_2000()
	{
		PayCoins(2);
		LastPurchase = string.Format(InAppPurchaseArgs_PurchaseType_CoinsBase, 2000);		
	}

	private void OnInAppPurchaseClick_5000()
	{
		PayCoins(3);
		LastPurchase = string.Format(InAppPurchaseArgs_PurchaseType_CoinsBase, 5000);		
	}


	/// <summary>
	/// The label is the campaign value's name.
	/// </summary>
	private void OnBuyUnlock(TypeCampaign campagin)
	{
		LastPurchase = campagin.ToString();
	}

	private void OnBuyAllGeolocation()
	{
		LastPurchase = InAppPurchaseArgs_PurchaseType_AllGeo;
	}

	/// <summary>
	/// Nothing is logged while LastPurchase is null or empty. LastPurchase is not cleared after
	/// logging, so each further success message reports the same label.
	/// </summary>
	private void OnInAppPurchaseSuccess()
	{
		if (!string.IsNullOrEmpty(LastPurchase))
		{
			InAppPurchaseArgs[InAppPurchaseArgs_PurchaseType] = LastPurchase;
			FlurryAndroid.logEvent(InAppPurchase, InAppPurchaseArgs, false);

			if (!NotFirstPuchase)
			{
				// The flag is set in memory and in PlayerPrefs before the event is sent, so even
				// within this session the first-purchase event fires once.
				NotFirstPuchase = true;
				PlayerPrefs.SetString(NotFirstPuchaseKey, bool.TrueString);
				InAppFirstPurchaseArgs[InAppFirstPurchaseArgs_LevelName] = ActiveScene;
				InAppFirstPurchaseArgs[InAppFirstPurchaseArgs_PurchaseType] = LastPurchase;
				// Session time here is Time.time, the seconds since the app started, not since the
				// level started.
				InAppFirstPurchaseArgs[InAppFirstPurchaseArgs_SessionTime] = Time.time.ToString();

				FlurryAndroid.logEvent(InAppFirstPurchase, InAppFirstPurchaseArgs, false);
			}
		}
	}
	#endregion

	#region Achievments

	/// <summary>
	/// Fills the shared achievement dictionary, recording the session time as seconds since the app
	/// started, and sends an AchievementAquired event.
	/// </summary>
	private static void LogAchievementAquired(string achievement, string level)
	{
		AchievementAquiredArgs[AchievementAquiredArgs_Name] = achievement;
		AchievementAquiredArgs[AchievementAquiredArgs_Level] = level;
		AchievementAquiredArgs[AchievementAquiredArgs_SessionTime] = Time.time.ToString();

		FlurryAndroid.logEvent(AchievementAquired, AchievementAquiredArgs, false);
	}

	#region Callbacks

	/// <summary>
	/// Each callback below passes its own Name value as text, together with the current
	/// ActiveScene.
	/// </summary>
	private void OnCannoneer_1Aquired()
	{
		LogAchievementAquired(Name.Achievement_Cannoneer_1.ToString(), ActiveScene);
	}

	private void OnCannoneer_2Aquired()
	{
		LogAchievementAquired(Name.Achievement_Cannoneer_2.ToString(), ActiveScene);
	}

	private void OnCannoneer_3Aquired()
	{
		LogAchievementAquired(Name.Achievement_Cannoneer_3.ToString(), ActiveScene);
	}

	private void OnCorsair_1Aquired()
	{
		LogAchievementAquired(Name.Achievement_Corsair_1.ToString(), ActiveScene);
	}

	private void OnCorsair_2Aquired()
	{
		LogAchievementAquired(Name.Achievement_Corsair_2.ToString(), ActiveScene);
	}

	private void OnCorsair_3Aquired()
	{
		LogAchievementAquired(Name.Achievement_Corsair_3.ToString(), ActiveScene);
	}

	private void OnFlint_1Aquired()
	{
		LogAchievementAquired(Name.Achievement_Flint_1.ToString(), ActiveScene);
	}

	private void OnFlint_2Aquired()
	{
		LogAchievementAquired(Name.Achievement_Flint_2.ToString(), ActiveScene);
	}

	private void OnFlint_3Aquired()
	{
		LogAchievementAquired(Name.Achievement_Flint_3.ToString(), ActiveScene);
	}

	private void OnOpenLocationAquired() //New location aquired
	{
		LogAchievementAquired(Name.Achievement_OpenLocation.ToString(), ActiveScene);
	}

	private void OnSeaWolf_1Aquired()
	{
		LogAchievementAquired(Name.Achievement_SeaWolf_1.ToString(), ActiveScene);
	}

	private void OnSeaWolf_2Aquired()
	{
		LogAchievementAquired(Name.Achievement_SeaWolf_2.ToString(), ActiveScene);
	}

	private void OnStrategist_1Aquired()
	{
		LogAchievementAquired(Name.Achievement_Strategist_1.ToString(), ActiveScene);
	}

	private void OnStrategist_2Aquired()
	{
		LogAchievementAquired(Name.Achievement_Strategist_2.ToString(), ActiveScene);
	}

	private void OnStrategist_3Aquired()
	{
		LogAchievementAquired(Name.Achievement_Strategist_3.ToString(), ActiveScene);
	}
	#endregion

	#endregion

	#region AdSpaces

	/// <summary>
	/// Ignored when ads are disabled or the index is out of range; with one ad space, only index 0
	/// does anything. Any ad still showing in that space is removed before the new one is
	/// displayed.
	/// </summary>
	public static void ShowAdWithIndex(int index)
	{
		if (adsEnabled && index >= 0 && index < AdSpace.Length)
		{
			if (AdStatus[index])
				FlurryAndroid.removeAd(AdSpace[index]);

			FlurryAndroid.displayAd(AdSpace[index], AdPlacement[index], AdTimeout[index]);
			AdStatus[index] = true;
		}
	}

	/// <summary>
	/// Also ignored while ads are disabled, so an ad shown before SetAdsEnabled(false) stays on
	/// screen.
	/// </summary>
	public static void HideAdWithIndex(int index)
	{
		if (adsEnabled && index >= 0 && index < AdSpace.Length)
		{
			FlurryAndroid.removeAd(AdSpace[index]);
			AdStatus[index] = false;
		}
	}

	/// <summary>
	/// Only gates ShowAdWithIndex and HideAdWithIndex; it does not remove an ad already displayed.
	/// </summary>
	public static void SetAdsEnabled(bool enabled)
	{
		adsEnabled = enabled;
	}

	#region Callbacks

	private static void FlurryAndroidManagerOnSpaceDidReceiveAdEvent(string adSpace)
	{
	}

	private static void FlurryAndroidManagerOnSpaceDidFailToReceiveAdEvent(string adSpace)
	{
	}

	private static void FlurryAndroidManagerOnOnRenderFailedEvent(string adSpace)
	{
	}

	private static void FlurryAndroidManagerOnOnApplicationExitEvent(string adSpace)
	{
		// Array.IndexOf returns -1 for an unknown space name, and HideAdWithIndex's range check
		// ignores that value.
		HideAdWithIndex(System.Array.IndexOf(AdSpace, adSpace));
	}

	private static void FlurryAndroidManagerOnOnAdClosedEvent(string adSpace)
	{
		// Clears AdStatus after the user closes the ad, so the next ShowAdWithIndex does not try
		// to remove it first.
		HideAdWithIndex(System.Array.IndexOf(AdSpace, adSpace));
	}

	private static void FlurryAndroidManagerOnAdNotAvailableForSpaceEvent(string adSpace)
	{
	}

	private static void FlurryAndroidManagerOnAdAvailableForSpaceEvent(string adSpace)
	{
	}
	#endregion

	#endregion


}
