/*
 * Writes to textComponent the text of the serializationData entry matching
 * Application.systemLanguage, leaving it unchanged when none matches.
 */
using UnityEngine;

[ACCESS.Attributes.Group("GUI/Localization")]
public class AccessActionSetLocalizationText : ACCESS.Action.AccessActionBase
{
	public AccessTextScript textComponent;

	public SerializationData[] serializationData;


	public override void DoAction(params object[] data)
	{
		int count = serializationData.Length;
		
		SerializationData dataObj = null;
		// The first match wins, so a later entry for the same language is never used.
		for (int i = 0; i < count; i++)
		{
			if(Application.systemLanguage == serializationData[i].language)
			{
				dataObj = serializationData[i];
				break;
			}
		}

		if (dataObj != null)
		{
			textComponent.text = dataObj.text;
		}
	}

	[System.Serializable]
	public class SerializationData
	{
		public SystemLanguage language;
		public string text;
	}
}
