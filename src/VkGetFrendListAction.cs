/*
 * Answers a Request_GetFrendList message: it gets the current user's friend ids from VK, then
 * their full profiles, and broadcasts Responce_FrendList to the requester. The API call goes
 * through the Custom_ExecureApiRequest queue like the other VK actions. The reply arrives through
 * JSCore, addressed to OnFrendListCallBack by name, so the requester is kept in currRequester in
 * between. Profiles are fetched by sending Request_GetUsersInfo through a DataWaiter that a
 * coroutine polls every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ACCESS.Action;
using ACCESS.Attributes;

using Game.Social.Data;
using Game.Social.Tools;
using Game.Tool;

using UnityEngine;

#region - VkClientAccess -
[Group("SocialNetwork/VK")]
public class VkGetFrendListAction : AccessActionBase
{
   #region - Fields -
   private object currRequester;
   #endregion
   #region - API -
   public override void DoAction(params object[] inputData)
   {
      object[] messageData = (object[])inputData[0];

      if (SocialMessages.IsMyMessage(SocialMsg.Request_GetFrendList, messageData))
      {
         // This message carries no payload, so the requester is at index 1.
         object requester = messageData[1];

         VkQueueElem request = new VkQueueElem(GetFrendListAction, requester);

         ACCESS.Message.Manager.MessageCall<VkQueueElem>(
            this, 
            SocialMessages.ToStringGetFast(SocialMsg.Custom_ExecureApiRequest), request
         );
      }
   }

   private void GetFrendListAction(object requester)
   {
      currRequester = requester;

      Debug.Log("GetFrendListAction to " + requester);

      // The callback is named by string, so renaming OnFrendListCallBack would stop replies from
      // arriving.
      VK.Core.JSCore.Api("friends.get", string.Empty, "OnFrendListCallBack");
   }

   private void OnFrendListCallBack(string ansver)
   {
      Debug.Log("FrendList: " + ansver);

      // Trace: 'a="1" b="2"' becomes 'a=1 b=2' after the replacements and then yields the ids "1"
      // and "2". Every space-separated token is expected to contain '='.
      ansver = ansver.Replace("<response ", string.Empty);
      ansver = ansver.Replace("/>", string.Empty);
      ansver = ansver.Replace("\"", string.Empty);

      string[] frendElements = ansver.Split(' ');

      List<string> frendId = new List<string>();

      foreach(string frend in frendElements)
      {
         frendId.Add(frend.Split('=')[1]);
      }

      Debug.Log("Get " + frendId.Count + " frend id.");

      // The requester is passed by value here, so later changes to currRequester do not affect
      // this coroutine.
      StartCoroutine(FillUsersData(frendId, currRequester));
   }
   
   private IEnumerator FillUsersData(List<string> usersId, object requester)
   {
      string req  = SocialMessages.ToStringGetFast(SocialMsg.Request_GetUsersInfo);
      string resp = SocialMessages.ToStringGetFast(SocialMsg.Responce_UsersInfo);

      DataWaiter<List<string>, List<BaseSocialUser>> frendListGetter = 
         new DataWaiter<List<string>, List<BaseSocialUser>>(req, usersId, resp);

      // Checks once per frame, at the end of the frame, until the waiter reports it is done.
      while(frendListGetter.InProgres())
      {
         yield return new WaitForEndOfFrame();
      }

      Debug.Log("Get full infos for: " + frendListGetter.GetData().Count);

      ACCESS.Message.Manager.MessageCall<List<BaseSocialUser>, object>(
         this, 
         SocialMessages.ToStringGetFast(SocialMsg.Responce_FrendList),
         frendListGetter.GetData(), requester
      );
   }
   #endregion
}

#endregion
