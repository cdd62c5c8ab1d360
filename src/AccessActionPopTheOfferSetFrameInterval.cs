/*
 * Holds an Offers frame interval setting; DoAction has an empty body and leaves it untouched.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Chillingo/PopTheOfferSDK")]
public class AccessActionPopTheOfferSetFrameInterval : ACCESS.Action.AccessActionBase
{
	public Offers.OffersUIFrameInterval FrameInterval;
	
	public override void DoAction(params object[] data)
	{
	}
}
