/*
 * Defines a serializable social-network user profile whose string fields start empty rather than
 * null, and SocialMsg helpers used as message names: constant aliases grouped into Request and
 * Responce, a cached enum-to-string conversion, and a check that a payload array is tagged with a
 * given message.
 */
using System;
using System.Collections.Generic;

namespace Game.Social.Data
{
    [Serializable]
    public class BaseSocialUser
    {
        public string socialId = string.Empty;
        public string authKey = string.Empty;

        public string firstName = string.Empty;
        public string secondName = string.Empty;
        public string bdate = string.Empty;
        public string sex = String.Empty;

        public string photoUrl = String.Empty;
    }

    public static class SocialMessages
    {
        public const SocialMsg ExecureApiRequest = SocialMsg.Custom_ExecureApiRequest;

        static Dictionary<SocialMsg, string> messageNameCash = new Dictionary<SocialMsg, string>();

        /// <summary>
        /// Calls ToString only the first time a value is seen and returns the stored string
        /// afterwards; the cache is a static dictionary shared by all callers.
        /// </summary>
        public static string ToStringGetFast(this SocialMsg msg)
        {
            string text = string.Empty;
            if (!messageNameCash.TryGetValue(msg, out text))
            {
                messageNameCash.Add(msg, text = msg.ToString());
            }
            return text;
        }

        /// <summary>
        /// Returns true only when the first element is a SocialMsg equal to msg; a null first
        /// element gives false, and an empty array throws.
        /// </summary>
        public static bool IsMyMessage(this SocialMsg msg, object[] data)
        {
            if (!(data[0] is SocialMsg))
                return false;
            if ((SocialMsg)data[0] != msg)
                return false;

            return true;
        }

        public static class Request
        {
            public const SocialMsg GetOwnerInfo = SocialMsg.Request_GetOwnerInfo;
            public const SocialMsg GetUserInfo = SocialMsg.Request_GetUsersInfo;
            public const SocialMsg GetFrendList = SocialMsg.Request_GetFrendList;
        }

        public static class Responce
        {
            public const SocialMsg OwnerInfo = SocialMsg.Responce_OwnerInfo;
            public const SocialMsg UserInfo = SocialMsg.Responce_UsersInfo;
            public const SocialMsg FrendList = SocialMsg.Responce_FrendList;
        }
    }
}
