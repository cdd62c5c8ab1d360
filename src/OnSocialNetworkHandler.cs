/*
 * Bridges social-network request messages to this handler's events. On Start it registers for the
 * owner-info, users-info and friend-list requests by their cached names. Each handler re-raises
 * the request constant with its arguments. AOnDestroy unregisters the same three with matching
 * generic signatures, so the types on both sides must stay in step.
 */
using System.Collections.Generic;
using ACCESS.Attributes;
using ACCESS.Message;
using UnityEngine;
using Game.Social.Data;
using ACCESS.Command;

[Group("SocialNetwork")]
public class OnSocialNetworkHandler : AccessEventHandler
{
    protected void Start()
    {
		Manager.MessageRegister<object>(this, SocialMessages.Request.GetOwnerInfo.ToStringGetFast(), OnGetOwnerRequest);
		Manager.MessageRegister<List<string>, object>(this, SocialMessages.Request.GetUserInfo.ToStringGetFast(), OnGetUserInfoRequest);
		Manager.MessageRegister<object>(this, SocialMessages.Request.GetFrendList.ToStringGetFast(), OnGetFrendListRequest);
    }

	internal override void AOnDestroy ()
	{
		Manager.MessageUnRegister<object>(this, SocialMessages.Request.GetOwnerInfo.ToStringGetFast(), OnGetOwnerRequest);
		Manager.MessageUnRegister<List<string>, object>(this, SocialMessages.Request.GetUserInfo.ToStringGetFast(), OnGetUserInfoRequest);
		Manager.MessageUnRegister<object>(this, SocialMessages.Request.GetFrendList.ToStringGetFast(), OnGetFrendListRequest);
	}

    void OnGetOwnerRequest(object requester)
    {
        OnEvent(SocialMessages.Request.GetOwnerInfo, requester);
    }

	/// <summary>
	/// Both the id list and the requester pass through unchanged after the request constant.
	/// </summary>
	void OnGetUserInfoRequest(List<string> idList, object requester)
	{
		OnEvent(SocialMessages.Request.GetUserInfo, idList, requester);
	}

	void OnGetFrendListRequest(object requester)
    {
		OnEvent(SocialMessages.Request.GetFrendList, requester);
    }
}
