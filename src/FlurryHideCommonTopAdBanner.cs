/*
 * Hides the ad at the common top banner slot, passed as an integer index.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Flurry Ads")]
public class FlurryHideCommonTopAdBanner : ACCESS.Action.AccessActionBase
{
	public override void DoAction(params object [] data)
	{
		FlurryPotshotPirates.HideAdWithIndex((int)Constants.TopSlotIndex.commonTopBanner);
	}
}
