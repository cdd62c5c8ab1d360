/*
 * Publishes a global shader time vector that restarts at zero on each level load, so time-driven
 * shader effects start over after a reload.
 */
using UnityEngine;
using System;
using Obvobex.AGUI.FSM;
using static Obvobex.AGUI.Message.Manager;

public class ReloadScene : MonoBehaviour {
	
	private DateTime save;
	private TimeSpan diff;
	void Start () {
		save=DateTime.Now;
		SceneManager.AddOnLevelWasLoadListner(new OnLevelWasLoadedDelegate(OnLevelReload));
	}

	void OnDestroy () {
		SceneManager.RemOnLevelWasLoadListner(new OnLevelWasLoadedDelegate(OnLevelReload));
	}

	private void OnLevelReload() {
		this.save=DateTime.Now;
	}
	
	void Update () {
		diff=DateTime.Now-save;
		// The components are elapsed seconds times 0.05, 1, 2 and 3; at 10 s this gives (0.5, 10,
		// 20, 30).
		Shader.SetGlobalVector("_TimeWBJandWhores", new Vector4((float)(diff.TotalSeconds*0.05), (float)diff.TotalSeconds, (float)(diff.TotalSeconds*2), (float)(diff.TotalSeconds*3)));
	}
}
