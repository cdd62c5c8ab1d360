/*
 * Loads scenes by name and tells who listens: before a load it sends
 * SceneManager_BeforeLoadNewScene, sets LOADING.LoadingScene and clears the message bus; once
 * the scene is there it sets LOADING.OnSceneWasLoaded, calls the load listeners and runs the
 * commands LoadScreen left for the next screen, one after another, each after its delay.
 */
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    static SceneManager instance;
    static readonly List<OnLevelWasLoadedDelegate> levelWasLoadListners = new List<OnLevelWasLoadedDelegate>();
    List<baseCommand> screenCommands = new List<baseCommand>();

    public static SceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("SceneManager");
                instance = go.AddComponent<SceneManager>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public static string GetActiveSceneName()
    {
        return Application.loadedLevelName;
    }

    public static void AddOnLevelWasLoadListner(OnLevelWasLoadedDelegate listner)
    {
        if (!levelWasLoadListners.Contains(listner))
            levelWasLoadListners.Add(listner);
    }

    public static void RemOnLevelWasLoadListner(OnLevelWasLoadedDelegate listner)
    {
        levelWasLoadListners.Remove(listner);
    }

    public void LoadLevel(string levelName)
    {
        Manager.MessageCall(this, Name.SceneManager_BeforeLoadNewScene.ConvertToString());
        FSMCore.SetStateOn(FSM2VisualStudio.LOADING.LoadingScene, this);
        Manager.ClearListeners();
        Application.LoadLevel(levelName);
    }

    public void LoadScreen(List<baseCommand> commands)
    {
        screenCommands = commands;
    }

    public void SendMessageAsDelay(ACCESS.Message.MessageName messageName)
    {
        StartCoroutine(SendAtEndOfFrame((Name)messageName));
    }

    IEnumerator SendAtEndOfFrame(Name messageName)
    {
        yield return new WaitForEndOfFrame();
        Manager.MessageCall(this, messageName.ConvertToString());
    }

    void OnLevelWasLoaded(int level)
    {
        FSMCore.SetStateOn(FSM2VisualStudio.LOADING.OnSceneWasLoaded, this);
        foreach (var listner in levelWasLoadListners.ToArray())
        {
            var owner = listner.Target as Object;
            if (listner.Target is Object && owner == null)
                levelWasLoadListners.Remove(listner);
            else
                listner();
        }
        StartCoroutine(RunCommands(screenCommands));
        screenCommands = new List<baseCommand>();
    }

    IEnumerator RunCommands(List<baseCommand> commands)
    {
        foreach (var command in commands)
        {
            if (command.delay > 0)
                yield return new WaitForSeconds(command.delay);
            command.Execute(this);
        }
    }
}

public static class SceneManagerExtension
{
    /// Keeps the object through scene loads. Callers pass the flag either way; what it chose is not
    /// known from them, so both forms keep the object.
    public static void MakeMeDontDestroy(this object owner, GameObject go, bool flag = true)
    {
        if (go == null) return;
        Object.DontDestroyOnLoad(go);
    }
}
