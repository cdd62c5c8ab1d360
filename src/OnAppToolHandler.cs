/*
 * Listens for texture-by-URL requests and re-raises each one, with its URL and requester, as an
 * event of this handler.
 */
using System;
using ACCESS.Attributes;
using ACCESS.Message;
using UnityEngine;
using Game.Tool;

[Group("CustomTool")]
public class OnAppToolHandler : AccessEventHandler
{

    protected void Start()
    {
        Manager.MessageRegister<String, object>(this, AppToolMsg.Texture_RequestGetForUrl.ToString(), MessageListener);        
    }      

    void MessageListener(String url, object requester)
    {
        OnEvent(AppToolMsg.Texture_RequestGetForUrl, url, requester);
    }
}
