/*
 * Start calls GameProtect.SetClassMd5 and then waits three seconds in a coroutine. After the wait,
 * it passes the app id, the version and three values read from GameProtect to a local
 * verification. If the verification reports a fake build, the warning object is shown and the game
 * quits two seconds later.
 */
using System.Collections;
using UnityEngine;

using xmLibrary;

public class Demo : MonoBehaviour
{
	public GameObject text;

	private Hashtable checkResultJsonObj;

	protected string mDesKey = "YOUR_DES_KEY";

	protected string mAppId = "YOUR_APP_ID";

	protected string mVersion = "1.10";

	/// <summary>
	/// The field starts true and is overwritten by the verification result, so it holds the real
	/// outcome only after CheckData has run.
	/// </summary>
	private bool isFake = true;

	private void Start()
	{
		Debug.Log(Application.dataPath);
		GameProtect.instance.SetClassMd5();
		StartCoroutine(PreCheck());
	}

	private IEnumerator PreCheck()
	{
		yield return new WaitForSeconds(3f);
		CheckData();
	}

	private void CheckData()
	{
		string signatureMd5 = GameProtect.instance.GetSignatureMD5();
		string classesMd5 = GameProtect.instance.GetClassesMD5Sb();
		string nativeLibs = GameProtect.instance.GetNativeLibsSb();
		isFake = GameProtect.instance.ToCheckVerificationLocal(mAppId, mVersion, signatureMd5, classesMd5, nativeLibs);

		if (isFake)
		{
			Debug.Log("true");
		}
		else
		{
			Debug.Log("false");
		}

		if (isFake)
		{
			Debug.LogError("Fake1");
			StartCoroutine(QuitAfterDelay());
		}
	}

	private IEnumerator QuitAfterDelay()
	{
		// The warning is made visible before the two-second wait, so it stays on screen for that
		// time before Application.Quit is called.
		text.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		Application.Quit();
	}
}
