/*
 * Switches ads on through FlurryPotshotPirates.SetAdsEnabled(true) whenever the action fires.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Flurry Ads")]
public class FlurryEnableAds : ACCESS.Action.AccessActionBase
{
	public override void DoAction(params object [] data)
	{
		FlurryPotshotPirates.SetAdsEnabled(true);
	}
}
