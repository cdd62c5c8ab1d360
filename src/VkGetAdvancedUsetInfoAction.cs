/*
 * Answers a Request_GetUsersInfo social message by fetching VK profiles for a list of user ids and
 * broadcasting them as BaseSocialUser objects. DoAction does not call the API itself. It wraps the
 * work in a VkQueueElem and posts it as Custom_ExecureApiRequest, so whoever runs that queue
 * decides when the work starts. When it runs, the ids are joined and the named profile fields are
 * requested. The text reply is parsed line by line and sent back as Responce_UsersInfo together
 * with the original requester.
 */
using System.Collections.Generic;

using ACCESS.Action;
using ACCESS.Attributes;

using VK.Core;
using VK.VKApi;
using Game.Social.Data;
using Game.Social.Tools;

using UnityEngine;

#region - VkClientAccess -
[Group("SocialNetwork/VK")]
public class VkGetAdvancedUsetInfoAction : AccessActionBase
{
   #region - Fields -
   private object currRequester;

   #endregion

   #region - API -
   public override void DoAction(params object[] inputData)
   {
      // The message is an object[]: index 1 holds the id list and index 2 holds the requester.
      object[] messageData = (object[])inputData[0];

      if (SocialMessages.IsMyMessage(SocialMsg.Request_GetUsersInfo, messageData))
      {
         List<string> requestData = (List<string>)messageData[1];
         object requester = messageData[2];

         // requestData is captured from this message, and the requester is handed back by the
         // queue element when it runs.
         VkQueueElem request = new VkQueueElem(
               (currentRequester) =>
               {
                  GetUserInfoAction(requestData, currentRequester);
               }, requester);

         ACCESS.Message.Manager.MessageCall<VkQueueElem>(
            this, 
            SocialMessages.ToStringGetFast(SocialMsg.Custom_ExecureApiRequest), request
         );
      }
   }

   private void GetUserInfoAction(List<string> usersId, object requester)
   {
      currRequester = requester;

      Debug.Log("getUserInfoRequest");
     
      currRequester = requester;

      VKUsers.GetProfiles(GetUserUids(usersId),
                          UsrFields.first_name | UsrFields.last_name | UsrFields.sex | 
                          UsrFields.bdate      | UsrFields.photo, 
                          NameCase.nom_Default, (ansver) =>
                          {
                             // Setting the field again from the closure's requester just before
                             // the handler reads it makes each reply carry the requester of its
                             // own request, even when another request has changed the field in
                             // between.
                             currRequester = requester;
                             OnGetUserDataHandler(ansver);
                          });
  }

   #endregion

   #region - Support -

   /// <summary>
   /// Joins ids with commas between them: ["12","34","56"] becomes "12,34,56", ["7"] becomes "7",
   /// and an empty list becomes an empty string.
   /// </summary>
   private string GetUserUids(List<string> usersId)
   {
      string users = string.Empty;
      for(int i = 0, cnt = usersId.Count; i < cnt; i++)
      {
         users += usersId[i];

         if(i < cnt - 1)
         {
            users += ",";
         }
      }

      return users;
   }

   private void OnGetUserDataHandler(string ansver)
   {
      Debug.Log("OnGetUserDataHandler");

      List<BaseSocialUser> users = ParseUserData(ansver);

      ACCESS.Message.Manager.MessageCall<List<BaseSocialUser>, object>(this, 
                  SocialMessages.ToStringGetFast(SocialMsg.Responce_UsersInfo), users, currRequester);
   }

   private List<BaseSocialUser> ParseUserData(string users)
   {
      List<BaseSocialUser> usersInfo = new List<BaseSocialUser>();

      // The response wrapper tags are removed first, so only the per-user lines remain.
      users = users.Replace("<response>", string.Empty);
      users = users.Replace("</response>", string.Empty);
    
      // Splitting on both CR and LF leaves empty entries for CRLF line ends, and the empty check
      // below skips them.
      string[] userInfoData = users.Split('\r', '\n');
      foreach(string user in userInfoData)
      {
         if(string.IsNullOrEmpty(user))
         {
            continue;
         }

         // Only lines that start with '<' are treated as user elements.
         if(user[0] != '<')
         {
            continue;
         }
       
         // Cutting at the first space drops the tag name and leaves the attribute list.
         string row = user.Substring(user.IndexOf(" "));

         row = row.Replace("/>", string.Empty);
         row = row.Replace("\"", string.Empty);

         // Example: ' a=1 b=2' splits into "", "a=1" and "b=2"; the leading empty element matches
         // no field name and is ignored.
         string[] rowElements = row.Split(' ');

         BaseSocialUser newUser = new BaseSocialUser();
         foreach(string element in rowElements)
         {
            string[] userInfoItem = element.Split('=');

            // Attribute names are compared with the text form of each UsrFields value. Unknown
            // attributes are ignored, and fields with no attribute keep their defaults.
            if(userInfoItem[0].Equals(Util.ToStringGetFast(UsrFields.first_name)))
            {
               newUser.firstName = userInfoItem[1];
            }
            if(userInfoItem[0].Equals(Util.ToStringGetFast(UsrFields.last_name)))
            {
               newUser.secondName = userInfoItem[1];
            }
            if(userInfoItem[0].Equals(Util.ToStringGetFast(UsrFields.sex)))
            {
               newUser.sex = userInfoItem[1];
            }
            if(userInfoItem[0].Equals(Util.ToStringGetFast(UsrFields.bdate)))
            {
               newUser.bdate = userInfoItem[1];
            }
            if(userInfoItem[0].Equals(Util.ToStringGetFast(UsrFields.photo)))
            {
               newUser.photoUrl = userInfoItem[1];
            }
         }
      
         // Every '<' line adds a user, even when none of its attributes matched.
         usersInfo.Add(newUser);
      }

      return usersInfo;
   }
   #endregion
}

#endregion
