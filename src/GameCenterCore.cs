/*
 * Connects the game to the Service class: it authenticates, reports scores and achievements, and
 * opens the achievements screen when a Click_Achievments message arrives. Achievements posted
 * while the service is unavailable or signed out are queued in achievmentsForPost. The queue is
 * saved to PlayerPrefs as Base64 on quit, reloaded on the first Start, and flushed when the
 * connection state reports online. A static flag makes event subscription, authentication and
 * loading happen once per process. Message registration repeats on each level load.
 */
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;
using GameCenter;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameCenterCore : MonoBehaviour
{
    #region Members
    public static GameCenterCore Instance { get; private set; }
    /// <summary>
    /// Static, so only the first instance subscribes and loads the saved queue; later instances
    /// only replace Instance.
    /// </summary>
    private static bool IsRegistered = false;
    private const string save_key = "GameCenterCore_data";
    private const string CategoryID = "All_Score";
    /// <summary>
    /// Achievement names waiting to be reported; PostAchievment keeps them free of duplicates, and
    /// a flush empties them.
    /// </summary>
    public List<string> achievmentsForPost = new List<string>();
    #endregion

    #region  System Functions
    private void Start()
    {
        SceneManager.AddOnLevelWasLoadListner(OnLevelWasLoadedEvent);
        Instance = this;

        if(!IsRegistered)
        {
            IsRegistered = true;
            Service.ConnectionState += GameCenter_ConnectionState;
            Service.ResponseScoresSuccess += GameCenter_ResponseScores;
            
            Service.Authenticate();
            if (PlayerPrefs.HasKey(save_key))
            {
                var val = PlayerPrefs.GetString(save_key);
                Deserialise(val);
            }
        }
    }

    public void PostScores(int scores)
    {
        Service.ReportScore(scores, CategoryID);
    }

    void OnLevelWasLoadedEvent()
    {
        // Re-registered after every level load through the listener added in Start.
        Manager.MessageRegister(this, Name.Click_Achievments.ConvertToString(), () => {
            ShowAchievments();
        });

        string sceneName = SceneManager.GetActiveSceneName();

        //It need to prevent clicking games center button in the Achiviments state when you go to the other scene, but game center still tried to connect when you click show achievements button 
        if (sceneName.ToLower().Contains("main_menu") && Service.IsAuthenticated == false)
        {
            //Authenticate stub is used just in the main menu
            Service.Authenticate();
        }
    }

    void ShowAchievments()
    {
        if (Service.IsAvailable && Service.IsAuthenticated)
        {
            Service.ShowAchievements();
        }
        else
        {
            // When the service is unavailable or signed out, a GameCentre_LogOut message is
            // broadcast instead of opening the screen.
            Manager.MessageCall(this, Name.GameCentre_LogOut.ConvertToString());
        }
    }
    void ShowLeaderboard()
    {
        if (Service.IsAvailable && Service.IsAuthenticated)
        {
            Service.ShowLeaderboard(CategoryID);
        }
        else
        {
            Manager.MessageCall(this, Name.GameCentre_LogOut.ConvertToString());
        }
    }

    void OnApplicationQuit()
    {
        var val = Serialize();
        PlayerPrefs.SetString(save_key, val);
    }
    #endregion

    /// <summary>
    /// Writes the queue with GObjectWriter2 and encodes the bytes as Base64 so they fit in a
    /// PlayerPrefs string; Deserialise reverses both steps and replaces the whole list.
    /// </summary>
    string Serialize()
    {
        using (GObjectWriter2 wr = new GObjectWriter2(null))
        {
            wr.WriteObject2(achievmentsForPost);
            byte[] arr = wr.ToArray();
            string session = System.Convert.ToBase64String(arr);
            return session;
        }
    }

    void Deserialise(string stringData)
    {
        using (GObjectReader2 reader = new GObjectReader2(System.Convert.FromBase64String(stringData)))
        {
            achievmentsForPost = (List<string>)reader.ReadObject2();
        }
    }

    void GameCenter_ConnectionState(bool online)
    {
        // Only an online state with pending items flushes. Each name is reported once, then the
        // list is cleared whatever the reports do.
        if (online && achievmentsForPost.Count > 0)
        {
            for (int i = 0, size = achievmentsForPost.Count; i < size; i++)
            {
                Service.ReportAchievement(achievmentsForPost[i]);
            }
            achievmentsForPost.Clear();
        }
    }
    void GameCenter_ResponseScores(string _playerID, long _scores, string _categoryID)
    {
    }

    public void PostAchievment(string achievment_name)
    {
        // Reports at once when possible; otherwise queues the name unless already queued, so
        // posting the same name twice offline leaves one entry.
        if (Service.IsAvailable && Service.IsAuthenticated)
        {
            Service.ReportAchievement(achievment_name);
        }
        else if (!achievmentsForPost.Contains(achievment_name))
        {
            achievmentsForPost.Add(achievment_name);
        }
    }

    public void ResetAllScoresAndAchievments()
    {
        // Does nothing unless available and signed in; after resetting, it also broadcasts
        // ClearAllScore.
        if (Service.IsAvailable && Service.IsAuthenticated)
        {
            Service.ResetAchievements();
            Manager.MessageCall(this, Name.ClearAllScore.ConvertToString());
        }
    }
}
