/*
 * Holds a corner setting from the Offers namespace, but DoAction has an empty body.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Chillingo/PopTheOfferSDK")]
public class AccessActionPopTheOfferActivate : ACCESS.Action.AccessActionBase
{
	public Offers.OffersCornerToDisplayFrom CornerToDisplayFrom;
	
	public override void DoAction(params object[] data)
	{
	}
}
