/*
 * Maps the game's MessageName values onto a tree of nested static classes, so callers can write a
 * dotted path such as Message2VisualStudio.Click.Campaign.N1 instead of the flat member
 * MessageName.Click_Campaign_1. Each nested class stands for one underscore-separated segment of
 * the flat name, and each field is assigned once, when its own class's static initializer runs.
 * There are no methods: senders and listeners only read these fields, so both sides must read
 * fields holding the same MessageName for an event to match. The fields are ordinary mutable
 * statics, so one value is shared across the whole process.
 */
using UnityEngine;

namespace ACCESS.Message {
    /// <summary>
    /// Being static, the class cannot be instantiated. In C# each nested class has its own type
    /// initializer, so first touching Click.Campaign initializes only that class's fields, not
    /// those of Shop or Achievement.
    /// </summary>
    public static class Message2VisualStudio {
        /// <summary>
        /// Reads the flat NONE member. Achievement.None further down reads Achievement_None, a
        /// different member, so the two are not interchangeable.
        /// </summary>
        public static MessageName NONE = MessageName.NONE;

		public static MessageName BackToView = MessageName.BackToView;

		/// <summary>
		/// These four help-window messages are top-level fields. The nested Help class further down
		/// holds only Help.OnScreen, so a search by nested path will not find them.
		/// </summary>
		public static MessageName OpenHelpWindow = MessageName.OpenHelpWindow;
		public static MessageName NextHelpScreen = MessageName.NextHelpScreen;
		public static MessageName HelpOffScreen = MessageName.HelpOffScreen;
		public static MessageName CloseHelpWindow = MessageName.CloseHelpWindow;
		
		public static MessageName BackToCampaigns = MessageName.BackToCampaigns;
		
		/// <summary>
		/// These read flat members. OnApplicationStart.MusicOff further down reads
		/// OnApplicationStart_MusicOff, a different member, so a listener for one does not receive
		/// the other even though the field names match.
		/// </summary>
		public static MessageName MusicOff = MessageName.MusicOff;
		public static MessageName MusicOn = MessageName.MusicOn;
		public static MessageName ClearAllScore = MessageName.ClearAllScore;
		/// <summary>
		/// ChangeSightToOff reads its own member, separate from Sight.Enabled and Sight.Disabled
		/// near the end of the class.
		/// </summary>
		public static MessageName ChangeSightToOff = MessageName.ChangeSightToOff;
		public static MessageName OnLoadLevel = MessageName.OnLoadLevel;
		public static MessageName UnlockAllScenes = MessageName.UnlockAllScenes;
		public static MessageName UnlockAllXXX = MessageName.UnlockAllXXX;
		public static MessageName BackToAchievments = MessageName.BackToAchievments;
		public static MessageName BackToGeo = MessageName.BackToGeo;
		public static MessageName OnSelectLevel = MessageName.OnSelectLevel;
		public static MessageName ShootIsDone = MessageName.ShootIsDone;
		public static MessageName NewHighScore = MessageName.NewHighScore;
		public static MessageName OnEmptyBalls = MessageName.OnEmptyBalls;
		public static MessageName OnSaveBalls = MessageName.OnSaveBalls;
		/// <summary>
		/// These are separate from Show.VictoryWindow and Show.DefeatWindow, which read their own
		/// Show_ members.
		/// </summary>
		public static MessageName StateVictory = MessageName.StateVictory;
		public static MessageName StateDefeat = MessageName.StateDefeat;
		
		public static MessageName EnableColliders = MessageName.EnableColliders;
		public static MessageName DisableColliders = MessageName.DisableColliders;
		/// <summary>
		/// The flat names are spelled as they stand: Cracken here, Craken in BonusShoot and Kraken
		/// in Shop.Buy. A text search for related messages must try all three spellings.
		/// </summary>
		public static MessageName CrackenIsDeath = MessageName.CrackenIsDeath;
		
		public static MessageName BonusLevel = MessageName.BonusLevel;
		
		public static MessageName LoadCampaignPage = MessageName.LoadCampaignPage;
		
		public static MessageName TickSoundStart = MessageName.TickSoundStart;
		public static MessageName TickSoundScore = MessageName.TickSoundScore;

		public static MessageName LoadMainMenu = MessageName.LoadMainMenu;
		public static MessageName ComixStateOnScreen = MessageName.ComixStateOnScreen;

		public static MessageName DownloadObbComplete = MessageName.DownloadObbComplete;
		
		public static MessageName ClickSoundBtn = MessageName.ClickSoundBtn;
		
		
		public static MessageName ClickMusic = MessageName.ClickMusic;

		/// <summary>
		/// Every field inside Click reads a flat member with a Click_ prefix, and each nested class
		/// adds one more segment. For example, Click.GEO.Asia reads Click_GEO_Asia.
		/// </summary>
		public static class Click {
			
			public static MessageName Play;
            public static MessageName Settings = MessageName.Click_Settings;
			public static MessageName Return = MessageName.Click_Return;
			public static MessageName Achievments = MessageName.Click_Achievments;
			public static MessageName RestartLevel = MessageName.Click_RestartLevel;
			public static MessageName NextLevel = MessageName.Click_NextLevel;
			public static MessageName FireButton = MessageName.Click_FireButton;
			public static MessageName SkipWaiter = MessageName.Click_SkipWaiter;
			public static MessageName ExitToMenu = MessageName.Click_ExitToMenu;
			public static MessageName HelpButton = MessageName.Click_HelpButton;
			
			public static MessageName CloseComix = MessageName.Click_CloseComix;

			public static MessageName CloseCredits = MessageName.Click_CloseCredits;

			public static MessageName ShopButton = MessageName.Click_ShopButton;

			public static MessageName Chat = MessageName.Click_Chat;

			public static MessageName CloseShopWindow = MessageName.Click_CloseShopWindow;

			public static MessageName CloseGeoAchievments = MessageName.Click_CloseGeoAchievments;

			public static MessageName Credits = MessageName.Click_Credits;

			public static MessageName SkipIntro = MessageName.Click_SkipIntro;

			/// <summary>
			/// The flat members end in digits, which cannot begin a C# identifier, so the fields
			/// take an N prefix. N1 reads Click_Campaign_1 and N4 reads Click_Campaign_4, while
			/// Bonus and GEO keep their words.
			/// </summary>
			public static class Campaign {
				public static MessageName N1 = MessageName.Click_Campaign_1;
				public static MessageName N2 = MessageName.Click_Campaign_2;
				public static MessageName N3 = MessageName.Click_Campaign_3;
				public static MessageName N4 = MessageName.Click_Campaign_4;
                public static MessageName Bonus = MessageName.Click_Campaign_Bonus;
				public static MessageName GEO = MessageName.Click_Campaign_GEO;
			}
			
			/// <summary>
			/// Each bonus shot has a plain field and a Done field, for example Triple with
			/// TripleDone and Craken with CrakenDone. turellDone keeps the lowercase letter of its
			/// flat member Click_BonusShoot_turellDone, so field case follows the flat name rather
			/// than a single style.
			/// </summary>
			public static class BonusShoot {
				
				public static MessageName CrakenDone = MessageName.Click_BonusShoot_CrakenDone;
				public static MessageName TripleDone = MessageName.Click_BonusShoot_TripleDone;
				public static MessageName DisableAll = MessageName.Click_BonusShoot_DisableAll;
				
				public static MessageName Triple = MessageName.Click_BonusShoot_Triple;
				public static MessageName Turell = MessageName.Click_BonusShoot_Turell;
				public static MessageName turellDone = MessageName.Click_BonusShoot_turellDone;
				public static MessageName Craken = MessageName.Click_BonusShoot_Craken;
			}
            
			
			/// <summary>
			/// One field per region. Wonder and Airport sit in the same list as the continents and
			/// read Click_GEO_ members in the same way.
			/// </summary>
			public static class GEO {
				public static MessageName Wonder = MessageName.Click_GEO_Wonder;
				
				public static MessageName Europe = MessageName.Click_GEO_Europe;
				public static MessageName NorthAmerica = MessageName.Click_GEO_NorthAmerica;
				public static MessageName Other = MessageName.Click_GEO_Other;
				public static MessageName Asia = MessageName.Click_GEO_Asia;
				public static MessageName SouthAmerica = MessageName.Click_GEO_SouthAmerica;
				public static MessageName Russia = MessageName.Click_GEO_Russia;
				public static MessageName AustraliaOceania = MessageName.Click_GEO_AustraliaOceania;
				public static MessageName Airport = MessageName.Click_GEO_Airport;
				public static MessageName Africa = MessageName.Click_GEO_Africa;
			}
		}
		
		/// <summary>
		/// These are distinct from the top-level MusicOff and any sound message, so start-up
		/// handling and in-game toggles are told apart by member, not by field name.
		/// </summary>
		public static class OnApplicationStart {
			public static MessageName SoundOff = MessageName.OnApplicationStart_SoundOff;
			public static MessageName MusicOff = MessageName.OnApplicationStart_MusicOff;
		}
		
		public static class Access {
			
			/// <summary>
			/// This GUILayout is a nested class of Access, not Unity's GUILayout. Inside Access the
			/// simple name GUILayout resolves to this class, so code placed there that wants
			/// Unity's type must write UnityEngine.GUILayout.
			/// </summary>
			public static class GUILayout {
				public static MessageName TextInputGetFocus = MessageName.Access_GUILayout_TextInputGetFocus;
				/// <summary>
				/// Each scrollbar button has three members, Down, Up and a bare one, and the
				/// letters are kept exactly as in the flat names. For example, VScrollbarDButtonUp
				/// reads Access_GUILayout_VScrollbarDButtonUp.
				/// </summary>
				public static MessageName VScrollbarUButtonDown = MessageName.Access_GUILayout_VScrollbarUButtonDown;
				public static MessageName VScrollbarUButtonUp = MessageName.Access_GUILayout_VScrollbarUButtonUp;
				public static MessageName VScrollbarUButton = MessageName.Access_GUILayout_VScrollbarUButton;
				public static MessageName VScrollbarDButtonDown = MessageName.Access_GUILayout_VScrollbarDButtonDown;
				public static MessageName VScrollbarDButtonUp = MessageName.Access_GUILayout_VScrollbarDButtonUp;
				public static MessageName VScrollbarDButton = MessageName.Access_GUILayout_VScrollbarDButton;
				public static MessageName VScrollbarAreaClick = MessageName.Access_GUILayout_VScrollbarAreaClick;
				public static MessageName HScrollbarLButtonDown = MessageName.Access_GUILayout_HScrollbarLButtonDown;
				public static MessageName HScrollbarLButtonUp = MessageName.Access_GUILayout_HScrollbarLButtonUp;
				public static MessageName HScrollbarLButton = MessageName.Access_GUILayout_HScrollbarLButton;
				public static MessageName HScrollbarRButtonDown = MessageName.Access_GUILayout_HScrollbarRButtonDown;
				public static MessageName HScrollbarRButtonUp = MessageName.Access_GUILayout_HScrollbarRButtonUp;
				public static MessageName HScrollbarRButton = MessageName.Access_GUILayout_HScrollbarRButton;
				/// <summary>
				/// The area-click members close each scrollbar set: one for vertical and one for
				/// horizontal.
				/// </summary>
				public static MessageName HScrollbarAreaClick = MessageName.Access_GUILayout_HScrollbarAreaClick;
			}

		}

		/// <summary>
		/// The tier classes declare N1 to N3 out of order. Declaration order only sets the order in
		/// which the initializer assigns them, and since each reads a separate flat member, it has
		/// no effect on values.
		/// </summary>
		public static class Achievement {
			public static MessageName New = MessageName.Achievement_New;
			public static MessageName ShowAll = MessageName.Achievement_ShowAll;
			public static MessageName None = MessageName.Achievement_None;
			public static MessageName OpenLocation = MessageName.Achievement_OpenLocation;


			public static class Strategist {
				public static MessageName N1 = MessageName.Achievement_Strategist_1;
				public static MessageName N3 = MessageName.Achievement_Strategist_3;
				public static MessageName N2 = MessageName.Achievement_Strategist_2;
			}

			public static class Flint {
				public static MessageName N2 = MessageName.Achievement_Flint_2;
				public static MessageName N3 = MessageName.Achievement_Flint_3;
				public static MessageName N1 = MessageName.Achievement_Flint_1;
			}

			public static class Corsair {
				public static MessageName N2 = MessageName.Achievement_Corsair_2;
				public static MessageName N3 = MessageName.Achievement_Corsair_3;
				public static MessageName N1 = MessageName.Achievement_Corsair_1;
			}

			/// <summary>
			/// SeaWolf declares only N1 and N2, so a reference to SeaWolf.N3 will not compile,
			/// unlike the three-tier classes around it.
			/// </summary>
			public static class SeaWolf {
				public static MessageName N1 = MessageName.Achievement_SeaWolf_1;
				public static MessageName N2 = MessageName.Achievement_SeaWolf_2;
			}

			public static class Cannoneer {
				public static MessageName N3 = MessageName.Achievement_Cannoneer_3;
				public static MessageName N2 = MessageName.Achievement_Cannoneer_2;
				public static MessageName N1 = MessageName.Achievement_Cannoneer_1;
			}


		}

		/// <summary>
		/// Shop-level status messages come first, and the purchase triggers sit in the nested
		/// classes below.
		/// </summary>
		public static class Shop {
			public static MessageName NotEnoughCoins = MessageName.Shop_NotEnoughCoins;
			public static MessageName StateShopNotAvailable = MessageName.Shop_StateShopNotAvailable;
			public static MessageName ShowCoinsBar = MessageName.Shop_ShowCoinsBar;
			public static MessageName PurchaseSuccessful = MessageName.Shop_PurchaseSuccessful;
			public static MessageName PurcharaseOpetLevelsDone = MessageName.Shop_PurcharaseOpetLevelsDone;

			/// <summary>
			/// campaign and unlim stay lowercase to match Shop_Buy_campaign and Shop_Buy_unlim. The
			/// coin packs drop the word Coin: C300 reads Shop_Buy_Coin300 and C5000 reads
			/// Shop_Buy_Coin5000.
			/// </summary>
			public static class Buy {
				public static MessageName campaign = MessageName.Shop_Buy_campaign;
				/// <summary>
				/// GeoAll is a separate member from Store.BuyAll.Geolocation further down, so the
				/// two are not interchangeable.
				/// </summary>
				public static MessageName GeoAll = MessageName.Shop_Buy_GeoAll;
				public static MessageName Kraken = MessageName.Shop_Buy_Kraken;
				public static MessageName unlim = MessageName.Shop_Buy_unlim;
				public static MessageName MiniGun = MessageName.Shop_Buy_MiniGun;
				public static MessageName Volley = MessageName.Shop_Buy_Volley;
				public static MessageName C300 = MessageName.Shop_Buy_Coin300;
				public static MessageName C600 = MessageName.Shop_Buy_Coin600;
				public static MessageName C2000 = MessageName.Shop_Buy_Coin2000;
				public static MessageName C5000 = MessageName.Shop_Buy_Coin5000;
			}
			/// <summary>
			/// Four members, Buy, Open, Close and Restore, each reading Shop_ApplayWindow_ plus its
			/// field name.
			/// </summary>
			public static class ApplayWindow {
				public static MessageName Buy = MessageName.Shop_ApplayWindow_Buy;
				public static MessageName Open = MessageName.Shop_ApplayWindow_Open;
				public static MessageName Close = MessageName.Shop_ApplayWindow_Close;
				public static MessageName Restore = MessageName.Shop_ApplayWindow_Restore;
			}
			public static class Reset {
				public static MessageName CoinsState = MessageName.Shop_Reset_CoinsState;
			}
		}

		public static class Shoot {
			public static MessageName OnMissing = MessageName.Shoot_OnMissing;
			public static MessageName BonusAdditionalShoot = MessageName.Shoot_BonusAdditionalShoot;
		}
		public static class Slide {
			
			public static MessageName LastCampaign = MessageName.Slide_LastCampaign;
			public static MessageName FirstCampaign = MessageName.Slide_FirstCampaign;
			
		}

		/// <summary>
		/// Restore outcomes come as separate members: Fail, Empty, and one per restorable item
		/// (three campaigns and Geo). No single restore-done field exists here, so each outcome is
		/// read separately.
		/// </summary>
		public static class Store {
			public static class Restore {
				public static MessageName Fail = MessageName.Store_Restore_Fail;
				public static MessageName Empty = MessageName.Store_Restore_Empty;
				public static MessageName Campaign3 = MessageName.Store_Restore_Campaign3;
				public static MessageName Campaign2 = MessageName.Store_Restore_Campaign2;
				public static MessageName Geo = MessageName.Store_Restore_Geo;
				public static MessageName Campaign1 = MessageName.Store_Restore_Campaign1;
			}

			public static class Gold {
				public static MessageName Window = MessageName.Store_Gold_Window;
			}

			/// <summary>
			/// WindowAttemp and Window read different members.
			/// </summary>
			public static class Unlock {
				public static MessageName WindowAttemp = MessageName.Store_Unlock_WindowAttemp;
				public static MessageName Window = MessageName.Store_Unlock_Window;
			}
			public static class BuyAll {
				public static MessageName Geolocation = MessageName.Store_BuyAll_Geolocation;
			}

		}
		
		/// <summary>
		/// DefeatWindow, DefeatWindow2 and BeforeDefeat each read their own member. Choosing one of
		/// them in a sender decides which listeners react.
		/// </summary>
		public static class Show {
			public static MessageName BeforeDefeat = MessageName.Show_BeforeDefeat;
			public static MessageName DefeatWindow = MessageName.Show_DefeatWindow;
			public static MessageName VictoryWindow = MessageName.Show_VictoryWindow;
			public static MessageName ResetButton = MessageName.Show_ResetButton;
			public static MessageName DefeatWindow2 = MessageName.Show_DefeatWindow2;
			public static MessageName MainMenu = MessageName.Show_MainMenu;

			/// <summary>
			/// Show.Buy holds only Banner, reading Show_Buy_Banner.
			/// </summary>
			public static class Buy {
				public static MessageName Banner = MessageName.Show_Buy_Banner;
			}

		}
		
		/// <summary>
		/// Disable.Button.BuyAll sits one level deeper than HighScore and ButtonNext, so its flat
		/// member carries the extra Button_ segment.
		/// </summary>
		public static class Disable {
			public static MessageName HighScore = MessageName.Disable_HighScore;
			public static MessageName ButtonNext = MessageName.Disable_ButtonNext;

			public static class Button {
				public static MessageName BuyAll = MessageName.Disable_Button_BuyAll;
			}

		}

		/// <summary>
		/// Login and LogOut read separate members.
		/// </summary>
		public static class GameCentre {
			public static MessageName LogOut = MessageName.GameCentre_LogOut;
			public static MessageName Login = MessageName.GameCentre_Login;
		}

		public static class Tutorial {
			public static MessageName AncorGlow = MessageName.Tutorial_AncorGlow;
			public static MessageName BombGlow = MessageName.Tutorial_BombGlow;
		}
		
		/// <summary>
		/// RewardPlayer and ShowWidget sit at the Vote level. The three button outcomes (Canceled,
		/// Confirm, Late) are nested one level deeper, under Vote_Button_.
		/// </summary>
		public static class Vote {

			public static MessageName RewardPlayer = MessageName.Vote_RewardPlayer;
			public static MessageName ShowWidget = MessageName.Vote_ShowWidget;

			public static class Button {
				public static MessageName Canceled = MessageName.Vote_Button_Canceled;
				public static MessageName Confirm = MessageName.Vote_Button_Confirm;
				public static MessageName Late = MessageName.Vote_Button_Late;
			}
		}
		
		/// <summary>
		/// Fields exist only for 20, 40, 60 and 80, with no field for 0 or 100. The declaration
		/// order (80, 40, 20, 60) does not follow progress and does not affect values.
		/// </summary>
		public static class LoadingScreen {
			public static MessageName N80 = MessageName.LoadingScreen_80;
			public static MessageName N40 = MessageName.LoadingScreen_40;
			public static MessageName N20 = MessageName.LoadingScreen_20;
			public static MessageName N60 = MessageName.LoadingScreen_60;

		}
		
		/// <summary>
		/// WEB and FIRST add a segment each. For example, FIRST.START reads GAME_FIRST_START, while
		/// RecreateGUI reads GAME_RecreateGUI directly.
		/// </summary>
		public static class GAME {
			public static MessageName RecreateGUI = MessageName.GAME_RecreateGUI;

			public static class WEB {
				public static MessageName FullScreen = MessageName.GAME_WEB_FullScreen;
				public static MessageName WindowScreen = MessageName.GAME_WEB_WindowScreen;
			}

            public static class FIRST {
                public static MessageName START = MessageName.GAME_FIRST_START;
            }

		}
		
		/// <summary>
		/// Nested inside Message2VisualStudio, so its full path Message2VisualStudio.SceneManager
		/// does not clash with other types named SceneManager.
		/// </summary>
		public static class SceneManager {
			public static MessageName BeforeLoadNewScene = MessageName.SceneManager_BeforeLoadNewScene;
			public static MessageName ReplaceMaterials = MessageName.SceneManager_ReplaceMaterials;
		}
		
		/// <summary>
		/// Page numbers use the same N prefix as the campaigns. N1 reads Select_Page_1 and N3 reads
		/// Select_Page_3.
		/// </summary>
		public static class Select {

			public static class Page {
				public static MessageName N3 = MessageName.Select_Page_3;
				public static MessageName N2 = MessageName.Select_Page_2;
				public static MessageName N1 = MessageName.Select_Page_1;
			}

		}
		
		/// <summary>
		/// The lowercase names follow the flat members enemies_onDeathAll and enemies_onDeath,
		/// which are two distinct members.
		/// </summary>
		public static class enemies {
			public static MessageName onDeathAll = MessageName.enemies_onDeathAll;
			public static MessageName onDeath = MessageName.enemies_onDeath;
		}

		/// <summary>
		/// Two nesting levels lead to one field, so the full path is
		/// Message2VisualStudio.Pirates.Idle.now, reading Pirates_Idle_now.
		/// </summary>
		public static class Pirates {

			public static class Idle {

				public static MessageName now = MessageName.Pirates_Idle_now;

			}

		}

		public static class Sight {
			public static MessageName Enabled = MessageName.Sight_Enabled;
			public static MessageName Disabled = MessageName.Sight_Disabled;
		}

		/// <summary>
		/// Ship.IsDeath reads Ship_IsDeath, separate from the top-level CrackenIsDeath.
		/// </summary>
		public static class Ship {
			public static MessageName IsDeath = MessageName.Ship_IsDeath;
		}

		/// <summary>
		/// Help.OnScreen reads Help_OnScreen, separate from the top-level HelpOffScreen and the
		/// other help-window fields.
		/// </summary>
		public static class Help {
			public static MessageName OnScreen = MessageName.Help_OnScreen;
		}

		/// <summary>
		/// PayGoldSuccess reads Purchases_PayGoldSuccess, a different member from
		/// Shop.PurchaseSuccessful.
		/// </summary>
		public static class Purchases {
			public static MessageName PayGoldSuccess = MessageName.Purchases_PayGoldSuccess;
		}

		

		
	}
}
