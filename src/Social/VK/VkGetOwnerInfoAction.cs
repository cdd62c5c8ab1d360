/*
 * Supplies the VK owner's identity in answer to cmdReqGetOwnerInfo requests. One second after
 * Start, the component asks the JS core for launch parameters, naming FillUserInfoCallBack as the
 * receiver. Each callback parses one key=value pair into ownerInfo. A request arriving after
 * socialId is known is enriched through a cmdReqGetUsersInfo round trip and answered with
 * cmdRespOwnerInfo. A request arriving earlier is stored in ownerRequest and answered from the
 * callback once both socialId and authKey are filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ACCESS.Action;
using ACCESS.Attributes;
using UnityEngine;
using VK;
using VK.Core;
using VK.VKApi;
using Object = UnityEngine.Object;

namespace Social.VK
{
    /// <summary>
    /// Action for getting owner Info, id, photo, etc
    /// </summary>
    [Group("SocialNet/Vk")]
    public class VkGetOwnerInfoAction : AccessActionBase
    {
        public bool debug;
        public string testLogin;
        public string testPwd;

        /// <summary>
        /// Set once both ids have been parsed. After that, FillUserInfoCallBack keeps parsing pairs
        /// but never answers the stored request again.
        /// </summary>
        private bool userDataInitFlag;

        // Object vk that request interface
        private cmdReqGetOwnerInfo ownerRequest;

        #region test

        /// <summary>
        /// Filled piecemeal by FillBaseUserData. Its socialId and authKey are copied onto the full
        /// profile sent in reply.
        /// </summary>
        private BaseSocialUser ownerInfo = new BaseSocialUser();

        #endregion

        #region Unity

        #region Implementation of MonoBehaviour

        void Start()
        {
            StartCoroutine(FillUserInfo());
        }

        #endregion

        #endregion

        #region Communication

        #region Implementation of AccessActionBase

        public override void DoAction(params object[] data)
        {
            // data[0] must be an object[] whose first element is the command; any other first
            // element is ignored.
            var contents = (object[]) data[0];
            if (contents[0] is cmdReqGetOwnerInfo)
            {
                StartCoroutine(OnGetOwnerInfoHandler((cmdReqGetOwnerInfo) contents[0]));
            }
        }

        #endregion

        #endregion

        #region Callbacks

        private void DebugLogin(cmdReqGetOwnerInfo request)
        {
            var owner = new BaseSocialUser
            {
                socialId = testLogin,
                authKey = testPwd
            };
            var resp = new cmdRespOwnerInfo
            {
                ownerInfo = owner,
                requester = request.requester
            };
            resp.Call(this, resp);
        }

        // Requesting information from VK
        IEnumerator OnGetOwnerInfoHandler(cmdReqGetOwnerInfo request)
        {
            // Stored before the init check, so a request that arrives too early can still be
            // answered by FillUserInfoCallBack.
            ownerRequest = request;
            if (string.IsNullOrEmpty(ownerInfo.socialId))
            {
                UnityEngine.Debug.LogWarning("Owner is not inited");
                yield break;
            }

            // get additional owner info
            var fullInfoWait = new ACCESS.Command.CommandWaiter<cmdReqGetUsersInfo, cmdRespUsersInfo>
                (new cmdReqGetUsersInfo(ownerInfo.socialId));
            // Polls once per frame until the users-info command completes.
            while (fullInfoWait.InProgress())
            {
                yield return null;
            }

            // If no profile comes back, the coroutine ends and the requester gets no response.
            if (fullInfoWait.GetData().usersInfo.Count <= 0)
                yield break;

            var owner = fullInfoWait.GetData().usersInfo[0];
            // The fetched profile lacks the launch credentials, so authKey and socialId are copied
            // from ownerInfo.
            owner.authKey = ownerInfo.authKey;
            owner.socialId = ownerInfo.socialId;

            var resp = new cmdRespOwnerInfo
            {
                ownerInfo = owner,
                requester = request.requester
            };
            resp.Call(this, resp);

            UnityEngine.Debug.LogWarning("On Get OwnerData: " + ownerInfo.socialId);
        }

        private IEnumerator FillUserInfo()
        {
            yield return new WaitForSeconds(1);
            // The receiver is passed only by its name, the string FillUserInfoCallBack.
            global::VK.Core.JSCore.GetParams("FillUserInfoCallBack");
        }

        public void FillUserInfoCallBack(string parameter)
        {
            FillBaseUserData(parameter);

            // Parsing above runs on every call. The checks below answer the stored request at most
            // once, and only after both values exist.
            if (userDataInitFlag)
                return;
            if (string.IsNullOrEmpty(ownerInfo.socialId))
                return;

            if (string.IsNullOrEmpty(ownerInfo.authKey))
                return;

            userDataInitFlag = true;

            if (ownerRequest != null)
            {
                UnityEngine.Debug.LogWarning("manual init");
                var resp = new cmdRespOwnerInfo
                {
                    ownerInfo = ownerInfo,
                    requester = ownerRequest.requester
                };
                resp.Call(this, resp);
            }
        }

        private void FillBaseUserData(string apiInfo)
        {
            // For example, "key=42" splits into key and 42. Only the first two parts are read, so
            // an '=' inside the value cuts the value short.
            var data = apiInfo.Split('=');

            try
            {
                // The auth_key value is masked as *** in the log. For a pair without '=', reading
                // data[1] throws, and the catch below turns that into a warning.
                Debug.Log(data[0] + " " + (data[0].Equals(global::VK.VKApi.VkMain.auth_key.ToString()) ? "***" : data[1]));
                if (data[0].Equals(global::VK.VKApi.VkMain.viewer_id.ToString()))
                    ownerInfo.socialId = data[1];

                if (data[0].Equals(global::VK.VKApi.VkMain.auth_key.ToString()))
                    ownerInfo.authKey = data[1];
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogWarning("Parsing Er: " + ex.Message);
            }
        }

        #endregion
    }
}
