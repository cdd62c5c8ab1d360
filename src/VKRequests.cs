/*
 * Signs and posts VK API calls and uploads PNG images, passing the response text to a callback or
 * the OnError event from a coroutine. Init must run first to set the URL, ids and secrets. Both
 * request methods sort the key=value params, concatenate them for an MD5 signature and add each
 * one as a form field. SendRequest signs viewer_id, then the params, then secret, and adds sid;
 * SendSecureRequest signs the params followed by API_Secret. DecodeJSON parses a flat JSON object
 * by position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using VK.Core;

public class VKRequests : MonoBehaviour {
	string Api_id;
	string Viewer_id;
	string Secret;
	string Sid;

	string ApiURL;

	public string API_Secret;
	public RequestFormat Format;

	public event ResponseCallback OnError;

    public void Init(string api_url, string api_id, string viewer_id, RequestFormat format, string secret, string api_secret, string sid)
    {
        ApiURL = api_url;
		Api_id = api_id;
		Viewer_id = viewer_id;
		Format = format;
		Secret = secret;
		// An empty api_secret keeps the value already set in the inspector.
		if(api_secret != string.Empty) API_Secret = api_secret;
		Sid = sid;
	}

	public void SendRequest(string method, ResponseCallback callback, params string[] metParams)
	{
		string sig = string.Empty;

        WWWForm postData = new WWWForm();

		List<string> p = new List<string>();
		p.AddRange(metParams);
		p.Add("api_id=" + Api_id);
		if(Format != RequestFormat.XML) p.Add("format=" + Format);
		p.Add("v=3.0");
		p.Add("method=" + method);
		// Sorting fixes the concatenation order; uid=5, api_id=1, v=3.0 and method=x give the
		// signature base "api_id=1method=xuid=5v=3.0".
		p.Sort();

		foreach(string par in p)
		{
			sig += par;
			// Limiting the split to two parts keeps a value that contains '=' whole.
			string[] data = par.Split(new char[] {'='}, 2);
			postData.AddField(data[0], data[1]);
		}

		string curentSig = GetMD5(Viewer_id + sig + Secret);
		// sid and sig are added after signing, so they are not part of the signed string.
		postData.AddField("sid", Sid);
		postData.AddField("sig", curentSig);

		StartCoroutine(CallbackOnResponse(ApiURL, postData, callback));
	}

	public void SendSecureRequest(string method, ResponseCallback callback, params string[] metParams)
	{
		string sig = string.Empty;

        WWWForm postData = new WWWForm();

		List<string> p = new List<string>();
		p.AddRange(metParams);
		p.Add("api_id=" + Api_id);
		if(Format != RequestFormat.XML) p.Add("format=" + Format);
		p.Add("v=3.0");
		p.Add("method=" + method);
		p.Sort();

		foreach(string par in p)
		{
			sig += par;
			string[] data = par.Split(new char[] {'='}, 2);
			postData.AddField(data[0], data[1]);
		}

		string curentSig = GetMD5(sig + API_Secret);
		postData.AddField("sig", curentSig);

		StartCoroutine(CallbackOnResponse(ApiURL, postData, callback));
	}

	public void UploadPhotos(string URL, Texture2D[] Photos, ResponseCallback callback)
	{
		WWWForm postData = new WWWForm();
		for(int x = 0; x < Photos.Length; x++)
		{
			// Fields are named file1, file2 and so on, in array order.
			postData.AddBinaryData("file"+(x+1), Photos[x].EncodeToPNG(), Photos[x].name+".png", "image/png");
		}
		StartCoroutine(CallbackOnResponse(URL, postData, callback));
	}

	public void UploadPhotoToWall(string URL, Texture2D Photo, ResponseCallback callback)
	{
		WWWForm postData = new WWWForm();
		postData.AddBinaryData("photo", Photo.EncodeToPNG(), Photo.name+".png", "image/png");
		StartCoroutine(CallbackOnResponse(URL, postData, callback));
	}

	System.Collections.IEnumerator CallbackOnResponse(string URL, WWWForm form, ResponseCallback callback)
	{
		WWW www = new WWW(URL, form);
		yield return www;
		// On error only OnError is raised and the callback is not invoked.
		if(www.error != null)
		{
			OnError(www.error);
		}
		else
		{
			if(callback != null)
				callback(www.text);
		}
	}

	public Dictionary<string,string> DecodeJSON(string JSONstring)
	{
		Dictionary<string, string> Data = new Dictionary<string,string>();

		// Drops the leading '{'; the parser expects "key": value pairs with one space after each
		// colon and ", " between pairs.
		string tmp = JSONstring.Remove(0, 1);

		int equalPos = tmp.IndexOf(':');
		int quotePos = -1;
		
		while(equalPos != -1)
		{
			string key = string.Empty;
			string value = string.Empty;
			key = tmp.Substring(1, equalPos - 2);
			// For {"a": "b", "c": 1}, the first pass reads key a with skip 1 and cuts the quotes
			// around b; the second pass reads c with skip 0 and takes 1 up to '}'. Both values
			// come back as strings.
			int skip = tmp[equalPos + 2] == '"' ? 1 : 0;
			tmp = tmp.Remove(0, equalPos + 2 + skip);
			quotePos = tmp.IndexOf(", ");
			if(quotePos == -1)
			{
				value = tmp.Substring(0, tmp.IndexOf('}') - skip);
				tmp = string.Empty;
			}
			else
			{
				value = tmp.Substring(0, quotePos - skip);
				tmp = tmp.Remove(0, quotePos + 2);
			}
			
			equalPos = tmp.IndexOf(':');
			
			// Dictionary.Add throws if the same key appears twice.
			Data.Add(key, value);
		}
		return Data;
	}
    
    private string GetMD5(string input)
    {
        MD5 md5Hasher = MD5.Create();
        byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));
		StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, giving a 32-character digest.
            sBuilder.Append(data[i].ToString("x2"));
        }
		return sBuilder.ToString();
    }
}
