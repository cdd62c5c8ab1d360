/*
 * Fetches VK profiles for a list of user ids and answers the cmdReqGetUsersInfo request with
 * parsed BaseSocialUser records. DoAction passes the request to GetAdvancedInfoHandler, which
 * joins the ids and asks VKUsers.GetProfiles for name, sex, birth date and photo fields. The text
 * reply is handled in a callback, parsed line by line into users, and sent back as
 * cmdRespUsersInfo to the original requester.
 */
using System;
using System.Collections.Generic;
using ACCESS.Action;
using ACCESS.Attributes;
using ACCESS.Message;

/// <summary>
///     Action for getting advanced user Info, second name, photo, etc
/// </summary>
[Group("SocialNet/Vk")]
public class VkGetAdvancedUserInfoAction : AccessActionBase
{
    private Social.cmdReqGetUsersInfo currRequest;

    #region Implementation of AccessActionBase

    public override void DoAction(params object[] data)
    {
        var contents = (object[]) data[0];
        if (contents[0] is Social.cmdReqGetUsersInfo)
        {
            GetAdvancedInfoHandler((Social.cmdReqGetUsersInfo) contents[0]);
        }
    }

    #endregion

    private void GetAdvancedInfoHandler(Social.cmdReqGetUsersInfo req)
    {
        currRequest = req;

        UnityEngine.Debug.Log("getUserInfoRequest");
        // The callback restores currRequest from its own captured req, so a newer request stored
        // in the meantime does not receive this reply.
        VK.VKApi.VKUsers.GetProfiles(GetUserUids(req.usersIdList), VK.VKApi.UsrFields.first_name | VK.VKApi.UsrFields.last_name
        | VK.VKApi.UsrFields.sex | VK.VKApi.UsrFields.bdate | VK.VKApi.UsrFields.photo, VK.VKApi.NameCase.nom_Default,
        ansver => { currRequest = req; OnGetUserDataHandler(ansver); });
    }

    /// <summary>
    /// Joins ids with commas and no trailing comma: ids 1, 2 and 3 give "1,2,3", and an empty list
    /// gives an empty string.
    /// </summary>
    private string GetUserUids(List<string> usersId)
    {
        var userUids = string.Empty;

        for (int len = usersId.Count, i = 0; i < len; i++)
        {
            userUids += usersId[i];
                if (i < len - 1)
                    userUids += ",";
        }

        return userUids;
    }

    private void OnGetUserDataHandler(string ansver)
    {
        UnityEngine.Debug.Log("OnGetUserDataHandler");

        List<Social.BaseSocialUser> users = ParseUserData(ansver);
        var resp = new Social.cmdRespUsersInfo
        {
            usersInfo = users,
            requester = currRequest.requester
        };
        resp.Call(this, resp);

        // Cleared after each reply; the lambda sets it again before the next parse.
        currRequest = null;
    }

    private List<Social.BaseSocialUser> ParseUserData(string users)
    {
        
        var usersInfo = new List<Social.BaseSocialUser>();
        users = users.Replace("<response>", string.Empty);
        users = users.Replace("</response>", string.Empty);

        // Splitting on both CR and LF leaves empty strings between them, which the next check
        // drops.
        var link = users.Split('\r', '\n');

        foreach (var usr in link)
        {
            if (string.IsNullOrEmpty(usr))
                continue;

            // Only lines starting with '<' are treated as user records. Each such line adds one
            // user, even if none of its fields match.
            if (usr[0] != '<')
                continue;

            // Keeps text from the first space on, dropping the tag name. A kept line must contain
            // a space, otherwise Substring receives -1 and throws.
            var data = usr.Substring(usr.IndexOf(" "));
            data = data.Replace("/>", string.Empty);
            data = data.Replace("\"", string.Empty);

            // Example: <user first_name="Ann" sex="1"/> becomes a leading empty token, then
            // first_name=Ann and sex=1. A value containing a space splits into extra tokens.
            var profile = data.Split((' '));

            var userData = new Social.BaseSocialUser();
            foreach (var pair in profile)
            {
                // param[1] is read only when the key matches a field name, so tokens without '='
                // pass through harmlessly unless they equal one of those names.
                var param = pair.Split(('='));

                if (param[0].Equals(VK.VKApi.UsrFields.first_name.ToStringGetFast()))
                    userData.firstName = param[1];

                if (param[0].Equals(VK.VKApi.UsrFields.last_name.ToStringGetFast()))
                    userData.secondName = param[1];

                if (param[0].Equals(VK.VKApi.UsrFields.sex.ToStringGetFast()))
                    userData.sex = param[1];

                if (param[0].Equals(VK.VKApi.UsrFields.bdate.ToStringGetFast()))
                    userData.bdate = param[1];

                if (param[0].Equals(VK.VKApi.UsrFields.photo.ToStringGetFast()))
                    userData.photoUrl = param[1];
            }
            usersInfo.Add(userData);
        }


        return usersInfo;
    }
}
