/*
 * On each scene load, rebroadcasts Awake, OnEnable and Start to this object and its children,
 * rerunning their setup.
 */
using UnityEngine;

public class ResetGuiSubscribes : MonoBehaviour {
	public void OnEnable() {
		SceneManager.AddOnLevelWasLoadListner(OnLevelWasLoadedEvent);
	}
	
	void OnDestroy() {
		SceneManager.RemOnLevelWasLoadListner(OnLevelWasLoadedEvent);
	}
	
	public void OnLevelWasLoadedEvent() {
		BroadcastMessage("Awake");
		BroadcastMessage("OnEnable");
		BroadcastMessage("Start");
	}
	
}
