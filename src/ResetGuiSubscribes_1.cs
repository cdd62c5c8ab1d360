/*
 * Re-invokes Awake, OnEnable and Start on every component of this object and its children whenever
 * the scene manager signals a level load.
 */
using UnityEngine;

public class ResetGuiSubscribes_1 : MonoBehaviour
{
    public void OnEnable()
    {
        SceneManager.AddOnLevelWasLoadListner(OnLevelWasLoadedEvent);
    }
    void OnDestroy()
    {
        SceneManager.RemOnLevelWasLoadListner(OnLevelWasLoadedEvent);
    }
    public void OnLevelWasLoadedEvent()
    {
        BroadcastMessage("Awake");
        BroadcastMessage("OnEnable");
        BroadcastMessage("Start");
    }
}
