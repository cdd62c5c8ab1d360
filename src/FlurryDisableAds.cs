/*
 * Switches ads off through FlurryPotshotPirates.SetAdsEnabled(false) whenever the action fires.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Flurry Ads")]
public class FlurryDisableAds : ACCESS.Action.AccessActionBase
{
	public override void DoAction(params object [] data)
	{
		FlurryPotshotPirates.SetAdsEnabled(false);
	}
}
