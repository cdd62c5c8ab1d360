/*
 * Gives each FSMStates value a static field inside nested static classes, so a name with
 * underscores such as BonusShoot_MiniGun_ON is written FSM2VisualStudio.BonusShoot.MiniGun.ON.
 * Each field is set from the enum when its class is first used, and callers pass it to the FSMCore
 * extension methods IsActive and SetActive. A field's class path matches the part of the enum name
 * before its last underscore, which is the key FSMCore groups by. So the fields declared directly
 * in one nested class form one FSMCore group, and at most one of them is active at a time.
 */
namespace ACCESS.FSM
{
	public static class FSM2VisualStudio
	{
		/// <summary>
		/// There is no initializer, so this holds default(FSMStates), the enum value 0.
		/// </summary>
		public static FSMStates NONE;
		/// <summary>
		/// StandartLevels has no underscore, so FSMCore puts it in the shared no-underscore group
		/// with NONE, which Init sets first; activating StandartLevels therefore sends NONE a false
		/// message.
		/// </summary>
		public static FSMStates StandartLevels = FSMStates.StandartLevels;
	
		/// <summary>
		/// MUSIC_OFF and MUSIC_ON share the MUSIC_ prefix: calling MUSIC.ON.SetActive(x) while OFF
		/// is stored sends MUSIC_OFF false, then MUSIC_ON true.
		/// </summary>
		public static class MUSIC
		{
		     public static FSMStates OFF = FSMStates.MUSIC_OFF;
		     public static FSMStates ON = FSMStates.MUSIC_ON;
	
		}
	
		public static class Comix
		{
		     public static FSMStates ON = FSMStates.Comix_ON;
		     public static FSMStates OFF = FSMStates.Comix_OFF;
	
		}
	
		public static class SOUND
		{
		     public static FSMStates OFF = FSMStates.SOUND_OFF;
		     public static FSMStates ON = FSMStates.SOUND_ON;
	
		}
	
		/// <summary>
		/// OFF and ON here are grouped under BonusShoot_, while each nested weapon class forms its
		/// own group, for example BonusShoot_MiniGun_; setting MiniGun.ON leaves BonusShoot.ON or
		/// TRIP.ON as they were.
		/// </summary>
		public static class BonusShoot
		{
		     public static FSMStates OFF = FSMStates.BonusShoot_OFF;
		     public static FSMStates ON = FSMStates.BonusShoot_ON;
	
			public static class MiniGun
			{
			     public static FSMStates OFF = FSMStates.BonusShoot_MiniGun_OFF;
			     public static FSMStates ON = FSMStates.BonusShoot_MiniGun_ON;
	
			}
	
			public static class MGUN
			{
			     public static FSMStates OFF = FSMStates.BonusShoot_MGUN_OFF;
			     public static FSMStates ON = FSMStates.BonusShoot_MGUN_ON;
	
			}
	
			public static class TRIP
			{
			     public static FSMStates OFF = FSMStates.BonusShoot_TRIP_OFF;
			     public static FSMStates ON = FSMStates.BonusShoot_TRIP_ON;
	
			}
	
			public static class Tripple
			{
			     public static FSMStates OFF = FSMStates.BonusShoot_Tripple_OFF;
			     public static FSMStates ON = FSMStates.BonusShoot_Tripple_ON;
	
			}
	
		}
	
		public static class RevertControl
		{
		     public static FSMStates OFF = FSMStates.RevertControl_OFF;
		     public static FSMStates ON = FSMStates.RevertControl_ON;
	
		}
	
		public static class Mouse
		{
	
			public static class Mobile
			{
			     public static FSMStates OnDragDisable = FSMStates.Mouse_Mobile_OnDragDisable;
			     public static FSMStates OnDragEnable = FSMStates.Mouse_Mobile_OnDragEnable;
	
			}
	
		}
	
		/// <summary>
		/// AchievmentsMenu, ClearAll, SettingsMenu, Campaigns and Levels all fall into the
		/// OnScreen_ group, so only one of them is stored at once. Banner has its own
		/// OnScreen_Banner_ group and can stay ON beside any of them.
		/// </summary>
		public static class OnScreen
		{
	
			public static class Banner
			{
			     public static FSMStates OFF = FSMStates.OnScreen_Banner_OFF;
			     public static FSMStates ON = FSMStates.OnScreen_Banner_ON;
	
			}
	
			public static FSMStates AchievmentsMenu = FSMStates.OnScreen_AchievmentsMenu;
	
			public static FSMStates ClearAll = FSMStates.OnScreen_ClearAll;
	
			public static FSMStates SettingsMenu = FSMStates.OnScreen_SettingsMenu;
	
			public static FSMStates Campaigns = FSMStates.OnScreen_Campaigns;
	
			public static FSMStates Levels = FSMStates.OnScreen_Levels;
	
		}
	
		/// <summary>
		/// iOS, Web, Android and Other share the Platform_ group, while PC and ANDROID each form
		/// separate groups, so Platform.Android and Platform.ANDROID.Full can both be active.
		/// </summary>
		public static class Platform
		{
	
			public static class PC
			{
			     public static FSMStates Standalone = FSMStates.Platform_PC_Standalone;
	
			}
	
			public static class ANDROID
			{
			     public static FSMStates Free = FSMStates.Platform_ANDROID_Free;
			     public static FSMStates Full = FSMStates.Platform_ANDROID_Full;
	
			}
	
			public static FSMStates iOS = FSMStates.Platform_iOS;
	
			public static FSMStates Web = FSMStates.Platform_Web;
	
			public static FSMStates Android = FSMStates.Platform_Android;
	
			public static FSMStates Other = FSMStates.Platform_Other;
	
		}
	
		public static class Game
		{
		     public static FSMStates InDebriefing = FSMStates.Game_InDebriefing;
		     public static FSMStates InPlay = FSMStates.Game_InPlay;
	
		}
	
		public static class WINDOW
		{
		     public static FSMStates VICTORY = FSMStates.WINDOW_VICTORY;
	
		}
	
		/// <summary>
		/// Outro.Exit belongs to From_Outro_, apart from the From_ group of the other fields here,
		/// so setting it does not displace From.MainMenu.
		/// </summary>
		public static class From
		{
	
			public static class Outro
			{
			     public static FSMStates Exit = FSMStates.From_Outro_Exit;
	
			}
	
			public static FSMStates MainMenu = FSMStates.From_MainMenu;
	
			public static FSMStates TutorialLevel = FSMStates.From_TutorialLevel;
	
			public static FSMStates Game = FSMStates.From_Game;
	
			public static FSMStates Campaign4 = FSMStates.From_Campaign4;
	
			public static FSMStates Campaign2 = FSMStates.From_Campaign2;
	
			public static FSMStates Intro = FSMStates.From_Intro;
	
			public static FSMStates Campaign1 = FSMStates.From_Campaign1;
	
			public static FSMStates Campaign3 = FSMStates.From_Campaign3;
	
			public static FSMStates GEO = FSMStates.From_GEO;
	
			public static FSMStates CampaignGEO = FSMStates.From_CampaignGEO;
	
			public static FSMStates CampaignBonus = FSMStates.From_CampaignBonus;
	
		}
	
		public static class Language
		{
		     public static FSMStates English = FSMStates.Language_English;
		     public static FSMStates Russian = FSMStates.Language_Russian;
	
		}
	
		public static class SHIP
		{
		     public static FSMStates MOVE = FSMStates.SHIP_MOVE;
		     public static FSMStates STAY = FSMStates.SHIP_STAY;
	
		}
	
		public static class Show
		{
	
			public static class Achievment
			{
			     public static FSMStates Text = FSMStates.Show_Achievment_Text;
	
			}
	
		}
	
		public static class In
		{
		     public static FSMStates GEO = FSMStates.In_GEO;
		     public static FSMStates MainMenu = FSMStates.In_MainMenu;
		     public static FSMStates Campaigns = FSMStates.In_Campaigns;
	
		}
	
		/// <summary>
		/// The six iPad and iPhone fields form the Device_ group, while Android.Global and the Web
		/// pair fall into Device_Android_ and Device_Web_, which are separate from the Platform
		/// groups.
		/// </summary>
		public static class Device
		{
	
			public static class Android
			{
			     public static FSMStates Global = FSMStates.Device_Android_Global;
	
			}
	
			public static class Web
			{
			     public static FSMStates Facebook = FSMStates.Device_Web_Facebook;
			     public static FSMStates Vkontakte = FSMStates.Device_Web_Vkontakte;
	
			}
	
			public static FSMStates iPad2 = FSMStates.Device_iPad2;
	
			public static FSMStates iPhone5 = FSMStates.Device_iPhone5;
	
			public static FSMStates iPadMini = FSMStates.Device_iPadMini;
	
			public static FSMStates iPhone4S = FSMStates.Device_iPhone4S;
	
			public static FSMStates iPad3 = FSMStates.Device_iPad3;
	
			public static FSMStates iPhone4 = FSMStates.Device_iPhone4;
	
		}
	
		public static class Achievments
		{
	
			/// <summary>
			/// N1 and N2 map to Achievments_Compaign_1 and Achievments_Compaign_2 because a C#
			/// identifier cannot start with a digit. All four fields share one group, so off
			/// replaces N1, N2 or Text.
			/// </summary>
			public static class Compaign
			{
			     public static FSMStates off = FSMStates.Achievments_Compaign_off;
			     public static FSMStates Text = FSMStates.Achievments_Compaign_Text;
			     public static FSMStates N1 = FSMStates.Achievments_Compaign_1;
			     public static FSMStates N2 = FSMStates.Achievments_Compaign_2;
	
			}
	
		}
	
		public static class ShopState
		{
	
			public static class ShopWebAvailable
			{
			     public static FSMStates Yes = FSMStates.ShopState_ShopWebAvailable_Yes;
			     public static FSMStates No = FSMStates.ShopState_ShopWebAvailable_No;
	
			}
	
		}
	
		public static class Campaigns
		{
		     public static FSMStates EndOfCampaign = FSMStates.Campaigns_EndOfCampaign;
	
		}
	
		/// <summary>
		/// All three share the Tutorial_ group: turning on one glow clears the other, and AllOff
		/// clears whichever glow is stored.
		/// </summary>
		public static class Tutorial
		{
		     public static FSMStates AllOff = FSMStates.Tutorial_AllOff;
		     public static FSMStates AncorGlow = FSMStates.Tutorial_AncorGlow;
		     public static FSMStates BombGlow = FSMStates.Tutorial_BombGlow;
	
		}
	
		public static class LOADING
		{
		     public static FSMStates OnSceneWasLoaded = FSMStates.LOADING_OnSceneWasLoaded;
		     public static FSMStates LoadingScene = FSMStates.LOADING_LoadingScene;
	
		}
	
		public static class PURCHASES
		{
		     public static FSMStates PROCEEDED = FSMStates.PURCHASES_PROCEEDED;
		     public static FSMStates AVAILABLE = FSMStates.PURCHASES_AVAILABLE;
	
		}
	
		public static class Dialog
		{
		     public static FSMStates OnScreen = FSMStates.Dialog_OnScreen;
		     public static FSMStates OffScreen = FSMStates.Dialog_OffScreen;
	
		}
	
		public static class AIM
		{
		     public static FSMStates OFF = FSMStates.AIM_OFF;
		     public static FSMStates ON = FSMStates.AIM_ON;
	
		}
	
		public static class LevelsType
		{
		     public static FSMStates WetLevel = FSMStates.LevelsType_WetLevel;
	
		}
	
		/// <summary>
		/// TargetFallsNull and TargetFallsEnable form the SoundStates_ group, and the Yes/No pair
		/// below is grouped separately under SoundStates_ChestAndSqirellKill_.
		/// </summary>
		public static class SoundStates
		{
		     public static FSMStates TargetFallsNull = FSMStates.SoundStates_TargetFallsNull;
		     public static FSMStates TargetFallsEnable = FSMStates.SoundStates_TargetFallsEnable;
	
			public static class ChestAndSqirellKill
			{
			     public static FSMStates Yes = FSMStates.SoundStates_ChestAndSqirellKill_Yes;
			     public static FSMStates No = FSMStates.SoundStates_ChestAndSqirellKill_No;
	
			}
	
		}
	}
}
