/*
 * Downloads a texture when a Texture_RequestGetForUrl message arrives and returns it, with the
 * original requester, in a Texture_ResponceForUrl message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ACCESS.Attributes;
using Game.Tool;

[Group("CustomTool")]
public class LoadTextureForUrlAction : ACCESS.Action.AccessActionBase
{
    public override void DoAction(params object[] inputData)
    {
        // The payload arrives as the first argument; once IsMyMessage accepts it, element 1 is the
        // URL string and element 2 the requester.
        object[] data = (object[])inputData[0];
        if (ToolAppMessages.IsMyMessage(AppToolMsg.Texture_RequestGetForUrl, data))
        {
            LoadTextureForUrl((string)data[1], data[2]);
        }
    }

    private void LoadTextureForUrl(string url, object requester)
    {
        StartCoroutine(LoadTexture(url, requester));
    }

    private IEnumerator LoadTexture(string url, object requester)
    {
        WWW www = new WWW(url);
        yield return www;
        ACCESS.Message.Manager.MessageCall<Texture, object>(this, ToolAppMessages.ToStringGetFast(AppToolMsg.Texture_ResponceForUrl), www.texture, requester);
        Debug.Log(www.size + " is loaded for: " + url);
        // Runs only after the texture has been read for the message call.
        www.Dispose();
    }
}
