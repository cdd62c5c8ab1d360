/*
 * Starts the VK JavaScript bridge on Awake, then asks the page for its launch params. Each
 * OnGetParams callback stores one key=value pair. Once api_url, api_id, viewer_id, secret and sid
 * are all present, it initializes VKRequests with XML format and an empty API secret.
 */
using UnityEngine;
using System.Collections.Generic;
using VK.Core;

[RequireComponent (typeof(VKRequests))]
public class VKCommunicator : MonoBehaviour
{
    public Dictionary<string, string> Params;

    private VKRequests VKReq;

    public string GameServerURL;

	void Awake()
	{
		Params = new Dictionary<string,string>();

		//Core settings
		VKReq = GetComponent<VKRequests>();
		VKReq.OnError += new ResponseCallback(this.OnErrorCallback);
		// Callbacks are addressed by object name, so JSCore must use this object's name.
		JSCore.GameObjName = this.name;
		DontDestroyOnLoad(transform.gameObject);
	    JSCore.Init("InitSuccess");
    }

	public void InitSuccess(string ParamData)
	{
        //Send request to get game params
        JSCore.GetParams("OnGetParams");
    }

	public void OnGetParams(string ParamData)
	{
	    string[] treatedData = ParamData.Split('=');

        // Splits on '=' so "api_id=123" stores api_id → 123; the first value for a key is kept and
        // later duplicates are ignored.
        if (!Params.ContainsKey(treatedData[0])) Params.Add(treatedData[0], treatedData[1]);

        // After all five keys are present, every further param callback runs Init again.
        if (IsReadyToInit())
            VKReq.Init(Params["api_url"], Params["api_id"], Params["viewer_id"], RequestFormat.XML, Params["secret"],
                string.Empty, Params["sid"]);
    }

    private bool IsReadyToInit()
    {
        if (!Params.ContainsKey("api_url")) return false;
        if (!Params.ContainsKey("api_id")) return false;
        if (!Params.ContainsKey("viewer_id")) return false;
        if (!Params.ContainsKey("secret")) return false;
        if (!Params.ContainsKey("sid")) return false;
        return true;
    }

	public void OnErrorCallback(string ParamData)
	{
		Debug.LogError(ParamData);
	}
}
