/*
 * Runs the shared VK API queue that the other VK actions post to, and keeps and serves the owner's
 * profile. Items posted as Custom_ExecureApiRequest are queued and executed one at a time, at most
 * one every half second, by a coroutine started in AAwake. On Start it waits one second and asks
 * JSCore for the page parameters, then stores the viewer id and auth key as they arrive. A
 * Request_GetOwnerInfo message asks for the owner's full profile, merges in the stored id and key,
 * and broadcasts Responce_OwnerInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ACCESS.Action;
using ACCESS.Attributes;

using Game.Social.Data;
using Game.Social.Tools;
using Game.Tool;

using UnityEngine;

using VK.Core;
using VK.VKApi;

#region - VkClientAccess -
[Group("SocialNetwork/VK")]
public class VkGetOwnerInfoAction : AccessActionBase
{
   #region - Fields -
   private bool userDataInitFlag;

   /// <summary>
   /// First-in first-out, so API requests run in the order they were posted.
   /// </summary>
   private Queue<VkQueueElem> queue = new Queue<VkQueueElem>();

   private BaseSocialUser ownerInfo =  new BaseSocialUser();

   #endregion

   #region - AActvation -

   protected override void AAwake()
   {
      ACCESS.Message.Manager.MessageRegister<VkQueueElem>(
         this, 
         SocialMessages.ToStringGetFast(SocialMsg.Custom_ExecureApiRequest), OnExecuteApiRequestHandler
      );

      StartCoroutine(SendApirequest());
   }

   private void OnExecuteApiRequestHandler(VkQueueElem request)
   {
      queue.Enqueue(request);
   }

   private IEnumerator SendApirequest()
   {
      while(true)
      {
         // The wait comes before each check, so one request can wait up to 0.5 s, and three queued
         // requests take about 1.5 s to drain.
         yield return new WaitForSeconds(0.5f);

         if(queue.Count > 0)
         {
            queue.Dequeue().Execute();
         }
      }
   }

   private void Start()
   {
      StartCoroutine(FillUserInfo());
   }
   #endregion

   #region - API -
   public override void DoAction(params object[] inputData)
   {
      object[] messageData = (object[])inputData[0];

      if (SocialMessages.IsMyMessage(SocialMsg.Request_GetOwnerInfo, messageData))
      {
         GetOwnerDataAction(messageData[1]);
      }
   }

   private void GetOwnerDataAction(object requester)
   {
      StartCoroutine(GetOwnerRequest(requester));
   }
   #endregion

   #region - Support Methods -
   private IEnumerator GetOwnerRequest(object requester)
   {
      // This only logs; the request below still goes out with the empty id.
      if(string.IsNullOrEmpty(ownerInfo.socialId))
      {
         Debug.Log("Owner is not inited");
      }

      string request  = SocialMessages.ToStringGetFast(SocialMsg.Request_GetUsersInfo);
      string responce = SocialMessages.ToStringGetFast(SocialMsg.Responce_UsersInfo);

      // Reuses the users-info action, asking only for the owner's id.
      List<string> requestInfo = new List<string>(){ ownerInfo.socialId };

      DataWaiter<List<string>, List<BaseSocialUser>> getAdvancedUserInfo = 
         new DataWaiter<List<string>, List<BaseSocialUser>>(request, requestInfo, responce);

      yield return StartCoroutine(Waiter(getAdvancedUserInfo));

      List<BaseSocialUser> newOwnerInfo = getAdvancedUserInfo.GetData();

      // If the reply holds no users, the previous ownerInfo is kept and still broadcast.
      if(newOwnerInfo.Count > 0)
      {
         // Profile parsing does not fill authKey or socialId, so the stored values are carried
         // over before ownerInfo is replaced.
         newOwnerInfo[0].authKey =  ownerInfo.authKey;
         newOwnerInfo[0].socialId = ownerInfo.socialId;
         ownerInfo   =  newOwnerInfo[0];
      }

      ACCESS.Message.Manager.MessageCall<BaseSocialUser>(this, 
                     SocialMessages.ToStringGetFast(SocialMsg.Responce_OwnerInfo), ownerInfo);

      Debug.Log("On Get OwnerData: " + ownerInfo.socialId);
   }

   private IEnumerator Waiter(IWaiter waiter)
   {
      while(waiter.InProgres())
      {
         yield return new WaitForEndOfFrame();
      }
   }
   #endregion

   #region - GetUserDataMethod -

   private IEnumerator FillUserInfo()
   {
     yield return new WaitForSeconds(1.0f);

     JSCore.GetParams("FillUserInfoCallBack");
   }

   /// <summary>
   /// Public because JSCore reaches it by name. Each call handles one name=value string. The flag
   /// becomes true once both the id and the key are set, and after that the checks are skipped
   /// while the fields still update.
   /// </summary>
   public void FillUserInfoCallBack(string parameter)
   {
      FillBaseUserData(parameter);

      if(userDataInitFlag)
      {
         return;
      }

      if(string.IsNullOrEmpty(ownerInfo.socialId))
      {
         return;
      }

      if(string.IsNullOrEmpty(ownerInfo.authKey))
      {
         return;
      }

      userDataInitFlag = true;
   }

   private void FillBaseUserData(string apiInfo)
   {
      // Example: the text of VkMain.viewer_id followed by "=42" sets socialId to "42". A string
      // with no '=' makes apiParams[1] throw IndexOutOfRangeException, which is caught and logged
      // as a warning.
      string[] apiParams = apiInfo.Split('=');

      try
      {
         Debug.Log(apiParams[0] + " " + apiParams[1]);

         if(apiParams[0].Equals(VkMain.viewer_id.ToString()))
         {
            ownerInfo.socialId = apiParams[1];
         }

         if(apiParams[0].Equals(VkMain.auth_key.ToString()))
         {
            ownerInfo.authKey = apiParams[1];
         }
      }
      catch(Exception er)
      {
         Debug.LogWarning("Parsing Er: " + er.Message);
      }
   }
   #endregion
}
#endregion
