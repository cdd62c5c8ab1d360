/*
 * Holds an Offers UI update method value; DoAction has an empty body, so nothing applies it.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Chillingo/PopTheOfferSDK")]
public class AccessActionPopTheOfferSetUpdateMethod : ACCESS.Action.AccessActionBase
{
	public Offers.OffersUIUpdateMethod UiUpdateMethod;
	
	public override void DoAction(params object[] data)
	{
	}
}
