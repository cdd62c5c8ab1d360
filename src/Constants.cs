/*
 * Exposes the namespaced scene-resource and achievement-manager classes under global names, adding
 * nothing.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime.AContainers;
using Pirates.Tool;

public class SceneResourse : Pirates.Tool.SceneResourseNm
{
	
}

public class AchievementManager : Pirates.Achievements.AchievementManagerNm
{
	
}
