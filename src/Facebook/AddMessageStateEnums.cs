#pragma warning disable 1591

namespace Facebook
{
	public enum PictureType
	{
		Square,
		Small,
		Normal,
		Large
	}
}
namespace Game.Social.Data
{
	/// <summary>
	/// Values are set by hand and leave gaps, so each member keeps its number if others are added;
	/// default(SocialMsg) is 0, which no member names.
	/// </summary>
	public enum SocialMsg
	{
		Request_GetOwnerInfo = 1,
		Responce_OwnerInfo = 5,
		Request_GetUsersInfo = 7,
		Responce_UsersInfo = 9,
		Request_GetFrendList = 10,
		Responce_FrendList = 12,
		Custom_ExecureApiRequest = 14,
	}
}
namespace Game.Tool
{
	public enum AppToolMsg
	{
		Texture_RequestGetForUrl = 1,
		Texture_ResponceForUrl = 2,
	}
	public interface IWaiter
	{
		bool InProgres();
	}

	/// <summary>
	/// none is 0 and so the default, while TimeOut and Other are fixed at 5 and 6.
	/// </summary>
	public enum TypeWaiterError
	{
		none,
		TimeOut = 5,
		Other = 6,
	}
}
namespace VK.Core
{
	public delegate void ResponseCallback(string s);
}
namespace VK.JSApi
{
	/// <summary>
	/// All is 0, the empty set, so HasFlag(All) is true for any value; options combine by OR, e.g.
	/// Friends | Photos gives 0x6.
	/// </summary>
	[System.Flags]
	public enum SBSettings
	{
		All = 0,
		Notice = 1,
		Friends = 2,
		Photos = 0x4,
		Audio = 0x8,
		Video = 0x10,
		Matches = 0x20,
		Questions = 0x40,
		Wiki = 0x80,
		LeftMenu = 0x100,
		WallPublishing = 0x200,
		Status = 0x400,
		Notes = 0x800
	}
}
namespace VK.VKApi
{
	public enum ASortType
	{
		DateInc,
		DateDec
	}
	public enum AdsType
	{
		OnlyTargetAds = 1,
		OnlyDirectAppAds,
		AllAds
	}
	public enum NCSortType
	{
		DateInc,
		DateDec
	}
	public enum NSortType
	{
		CreationDec,
		CreationInc
	}
	public enum NameCase
	{
		nom_Default,
		gen,
		dat,
		acc,
		ins,
		abl
	}
	/// <summary>
	/// Default is -1, which moves the others to All 0, Friends 1, FnFs 2 and OnlyMe 3.
	/// </summary>
	public enum Privacy
	{
		Default = -1,
		All,
		Friends,
		FnFs,
		OnlyMe
	}
	public enum Privacy2
	{
		OnlyLeaders,
		OnlyMembers,
		All
	}
	public enum QSortType
	{
		UpdateDec,
		CreationInc,
		CreationDec
	}
	public enum QSortType2
	{
		Date,
		Comments
	}
	public enum RadiusType
	{
		_100m = 1,
		_800m,
		_6km,
		_50km
	}
	public enum SortType
	{
		Date,
		Duration
	}
	public enum TransactionType
	{
		All,
		UserToApp,
		AppToUser,
		UserToUser
	}
	/// <summary>
	/// Default 0 sets no field bits; e.g. uid | first_name | photo gives 0x403.
	/// </summary>
	[System.Flags]
	public enum UsrFields
	{
		Default = 0,
		uid = 0x1,
		first_name = 0x2,
		last_name = 0x4,
		nickname = 0x8,
		domain = 0x10,
		sex = 0x20,
		bdate = 0x40,
		city = 0x80,
		country = 0x100,
		timezone = 0x200,
		photo = 0x400,
		photo_medium = 0x800,
		photo_big = 0x1000,
		has_mobile = 0x2000,
		rate = 0x4000,
		contacts = 0x8000,
		education = 0x10000,
		photo_rec = 0x20000,
		online = 0x40000,
		lists = 0x80000
	}
	/// <summary>
	/// All three names share -1, so they compare equal, and ToString of -1 may return any one of
	/// them.
	/// </summary>
	public enum VKs
	{
		All = -1,
		CurrentUser = -1,
		Ingnore = -1
	}
	public enum VkMain
	{
		viewer_id = 2,
		auth_key = 3
	}
}
namespace Pirates
{
	public enum DamageObserverCmd
	{
		OnObjectDamage = 0
	}
}
namespace Pirates.Controll
{
	public enum ScoreCmd
	{
		UpdateScore,
		UpdateRewardCoins
	}

}
namespace Pirates.Tool
{
	public enum CoinsCommand
	{
		UpdateCountCoins,
		RewardCoins
	}
	public enum ShopCommand
	{
		OpenGeolocation,
		BuyUnlock,
		RequestBuyUnlock,
		BuyAndUseItem,
		BuyCampaign,
		BuyAllGeolocation,
		RefrechGold
	}
	/// <summary>
	/// none is 0, so an unset TypeItem reads as none.
	/// </summary>
	public enum TypeItem
	{
		none,
		Kraken,
		Gun,
		TrippleShoot,
		PowerUp
	}
	public enum TypeMoney
	{
		silver,
		gold
	}

}
