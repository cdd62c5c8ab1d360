/*
 * Drives the defeat window: it caches the latest score from UpdateScore messages, and when
 * Show_DefeatWindow arrives it sends Show_DefeatWindow2, fills the score and level labels, and
 * decides whether the next-level button is disabled. Restart reloads the active scene. Next-level
 * works out the following level of the current company and loads it through a coroutine at the end
 * of the frame. SetNextLevelState is static and sends Disable_ButtonNext on behalf of whatever
 * invoker it is given.
 */
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using UnityEngine;
using Pirates.Controll;
using Pirates;
using Pirates.Progress;
using Pirates.Tool;

public class DefeatWindowHanlder : MonoBehaviour
{    
    [SerializeField] AccessTextScript countScore;
    [SerializeField] AccessTextScript levelNumber;

    /// <summary>
    /// Last value received with UpdateScore; it stays 0 until one arrives, and it is what the
    /// defeat window shows.
    /// </summary>
    int score;


    public void Start()
    {
        Manager.MessageRegister(this, Name.Click_RestartLevel.ToString(), RestartLevelHandler);
        Manager.MessageRegister<int>(this, ScoreCmd.UpdateScore.ToString(), (countScore) =>
        {
            this.score = countScore;
        });
        Manager.MessageRegister(this, Name.Click_NextLevel.ToString(), NextLevelHandler);
        Manager.MessageRegister(this, Name.Show_DefeatWindow.ToString(), CallAdvancedDefeat);
    }

    void CallAdvancedDefeat()
    {
        OnDefeatOpen();
        // Passes victory as false, so on a Compaign level the button is disabled unless the next
        // level is already open or the current level is complete.
        SetNextLevelState(false, this);
    }

    void OnDefeatOpen()
    {
        Manager.MessageCall(this, Name.Show_DefeatWindow2.ConvertToString());
        countScore.SetText(score.ToString());
        levelNumber.SetText(GameLevelsManager.GetCompanyAndLevelNumber());
    }

    void RestartLevelHandler()
    {		
        SceneManager.Instance.LoadLevel(SceneManager.GetActiveSceneName());
	}

	void NextLevelHandler()
	{		
		string sceneName = SceneManager.GetActiveSceneName();
		TypeCompaignLevel typeDLL = GameLevelsManager.GetTypeCompaignLevel(GameLevelsManager.GetTypeCampainForName(sceneName));
		switch (typeDLL) {
		case TypeCompaignLevel.GEO:
			LoadGeoOrBonus (sceneName);
			break;
		case TypeCompaignLevel.Bonus:
			LoadGeoOrBonus (sceneName);
			break;
		// For any other campaign type, nothing is loaded when the active scene is the last level
		// of its company.
		default:
                if (!GameToolsFactory.Instanse.LevelScoreManager.IsLastLevelInCompany(sceneName))
                {
                    LoadSelectLevel(GameLevelsManager.GetNextCompanyLevel(sceneName));
                }
				
			break;
		}			
	}

	void LoadGeoOrBonus(string levelName)
	{
		// The next level is derived from the active scene name each time.
		LoadSelectLevel (GameLevelsManager.GetNextCompanyLevel (SceneManager.GetActiveSceneName ()));
	}
        
    /// <summary>
    /// Sends Disable_ButtonNext unless the next level is already open, or the type is Compaign and
    /// either victory is true or the current level is complete; the last level of a company always
    /// disables it. Example: a defeat on an uncompleted Compaign level whose next level is closed
    /// reaches the final call and disables the button.
    /// </summary>
    public static void SetNextLevelState(bool victory, object invoker)
    {
		string sceneName = SceneManager.GetActiveSceneName ();

        if (GameToolsFactory.Instanse.LevelScoreManager.IsLastLevelInCompany(sceneName))
        {
            Manager.MessageCall(invoker, Name.Disable_ButtonNext.ConvertToString());
            return;
        }

		string nextlevelName = GameLevelsManager.GetNextCompanyLevel(sceneName);
		LevelDataInfo data = GameToolsFactory.Instanse.LevelScoreManager.GetLevelInfo (nextlevelName);
		if (data.IsOpen)
			return;
        
		TypeCompaignLevel typeDLL = GameLevelsManager.GetTypeCompaignLevel(GameLevelsManager.GetTypeCampainForName(sceneName));
		if (typeDLL != TypeCompaignLevel.Compaign)
        {
            Manager.MessageCall(invoker, Name.Disable_ButtonNext.ConvertToString());
            return;
        }

        if (victory)
            return;
		Debug.Log (GameToolsFactory.Instanse.LevelScoreManager.GetLevelInfo (sceneName).IsComplete);
		if (GameToolsFactory.Instanse.LevelScoreManager.GetLevelInfo (sceneName).IsComplete)
            return;
        Manager.MessageCall(invoker, Name.Disable_ButtonNext.ConvertToString());

    }

	void LoadSelectLevel(string sceneName)    
    {
		StartCoroutine (LoadAfter (sceneName));
	}

	IEnumerator LoadAfter(string levelName)
	{
		// Resumes only after the current frame has rendered, so the load does not run inside the
		// message handler that asked for it.
		yield return new WaitForEndOfFrame ();		
		SceneManager.Instance.LoadLevel (levelName);
	}
}
