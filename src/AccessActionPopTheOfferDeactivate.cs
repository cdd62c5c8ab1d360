/*
 * DoAction has an empty body, so running this action changes nothing.
 */
using ACCESS;
using UnityEngine;
using Offers;

[ACCESS.Attributes.Group("Chillingo/PopTheOfferSDK")]
public class AccessActionPopTheOfferDeactivate : ACCESS.Action.AccessActionBase
{
	public override void DoAction(params object[] data)
	{
	}
}
