/*
 * On Awake, sets the English or Russian FSM language state on this object to match the system
 * language, and falls back to English for any other language. OnEvent fires exactly once in every
 * case: from CheckLang on a match, or directly in the fallback.
 */
using UnityEngine;

using ACCESS.Attributes;
using ACCESS.Message;

[Group("GUI/Localization")]
public class AccessOnLocalization : AccessEventHandler {
	
	void Awake()
	{		
		if(CheckLang(SystemLanguage.English))
		{
			ACCESS.FSM.FSMCore.SetActive(ACCESS.FSM.FSM2VisualStudio.Language.English, this.gameObject);
		}
		else if(CheckLang(SystemLanguage.Russian))
		{
			ACCESS.FSM.FSMCore.SetActive(ACCESS.FSM.FSM2VisualStudio.Language.Russian, this.gameObject);
		}
		else
		{
			ACCESS.FSM.FSMCore.SetActive(ACCESS.FSM.FSM2VisualStudio.Language.English, this.gameObject);
			OnEvent();
		}
	}

	private bool CheckLang(SystemLanguage lang)
	{
		bool ret = Application.systemLanguage == lang;
		if(ret)
			OnEvent();

		return ret;
	}
}
