/*
 * Writes logText to the Unity console at the chosen severity. The handler's GameObject is passed
 * as context, so selecting the message highlights that object.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.Action;

[Group("DEBUG")]
public class AccessActionDebugLog : AccessActionBase
{
	/// <summary>
	/// This nested LogType hides UnityEngine.LogType inside this class.
	/// </summary>
	[System.Serializable]
	public enum LogType {
			Log, Warning, Error
	}
	
	public LogType logType;
	public string logText = "Enter your debug message here";
	
	
	public override void DoAction (params object[] data)
	{
		
		switch (logType) {
			case LogType.Log:
				Debug.Log (logText, handler.gameObject);
				break;
			case LogType.Warning:
				Debug.LogWarning (logText, handler.gameObject);
				break;
			case LogType.Error:
				Debug.LogError (logText, handler.gameObject);
				break;
		}
	}
}
