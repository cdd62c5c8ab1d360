/*
 * Checks social friend data from an IMGUI panel. After the first frame it requests the friend list
 * through a DataWaiter, polled each end of frame. A button then requests the photo of a random
 * friend and logs the texture height. Results and errors are appended to msg, which the panel
 * shows.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Tool;
using Game.Social.Data;

public class TestFriendFoto : MonoBehaviour
{
    private List<BaseSocialUser> sUser = new List<BaseSocialUser>();

	private string msg=string.Empty;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        StartCoroutine(FillFrendList());
    }

    void OnGUI()
    {
        // sUser starts empty and may be set to null by FillFrendList, so the button does nothing
        // until a list has arrived.
        if (GUILayout.Button("Load random photo") && sUser != null && sUser.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, sUser.Count);
            StartCoroutine(LoadCountPhoto(sUser[index]));
        }
		GUILayout.Label(msg);
    }

    IEnumerator FillFrendList()
    {
        string sReq = SocialMsg.Request_GetFrendList.ToStringGetFast();
        string sRespo = SocialMsg.Responce_FrendList.ToStringGetFast();
        DataWaiter<List<BaseSocialUser>> frendListWaiter = new DataWaiter<List<BaseSocialUser>>(sReq, sRespo);
        while (frendListWaiter.InProgres())
            yield return new WaitForEndOfFrame();

        var res = frendListWaiter.GetData();
        if (res == null)
            Log("Not find friend");
        else
            Log("receive frends. Fill list: " + frendListWaiter.GetData().Count);
        // The result is stored even when it is null.
        sUser = frendListWaiter.GetData();
    }
	
	IEnumerator LoadCountPhoto(BaseSocialUser content)
	{
		var sReq = AppToolMsg.Texture_RequestGetForUrl.ToStringGetFast();
	   	var sRespo = AppToolMsg.Texture_ResponceForUrl.ToStringGetFast();
		var textureLoader = new DataWaiter<string,Texture>(sReq,content.photoUrl,sRespo);
		while(textureLoader.InProgres())
			yield return new WaitForEndOfFrame();
	
		// The loaded texture is only logged, never displayed.
		if(textureLoader.GetData() != null)
		{
			var txt = textureLoader.GetData();
			Log("Set texture: "+txt.height.ToString()+" "+content.photoUrl);
		}
	}
	


	public void Log(string text)
	{
		// Each entry is prefixed with a newline, so msg starts with a blank line.
		msg+=("\n"+text);
	}
}
