/*
 * Converts AppToolMsg values to message-name strings once each and reuses the cached string, and
 * checks whether a payload array's first element is a given AppToolMsg. Texture holds constant
 * aliases for the texture-by-URL request and response.
 */
using System.Collections.Generic;
using ACCESS.Message;
using UnityEngine;

namespace Game.Tool
{
    public static class ToolAppMessages
    {

        static Dictionary<AppToolMsg, string> messageNameCash = new Dictionary<AppToolMsg, string>();

        public static string ToStringGetFast(this AppToolMsg msg)
        {
            string text = string.Empty;
            if (!messageNameCash.TryGetValue(msg, out text))
            {
                messageNameCash.Add(msg, text = msg.ToString());
            }
            return text;
        }

        /// <summary>
        /// An empty array throws; a null first element or one of another type gives false.
        /// </summary>
        public static bool IsMyMessage(this AppToolMsg msg, object[] data)
        {
            if (!(data[0] is AppToolMsg))
                return false;
            if ((AppToolMsg)data[0] != msg)
                return false;

            return true;
        }

        public static class Texture
        {
            public const AppToolMsg RequestGetForUrl = AppToolMsg.Texture_RequestGetForUrl;
            public const AppToolMsg ResponceForUrl = AppToolMsg.Texture_ResponceForUrl;
        }
    }
}
