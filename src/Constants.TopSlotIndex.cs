/// <summary>
/// The ad slots that the Flurry ad actions name; commonTopBanner is the same slot as
/// FlurryPotshotPirates.CommonTopBannerIndex.
/// </summary>
public static class Constants
{
	public enum TopSlotIndex
	{
		commonTopBanner = 0
	}
}
