/*
 * Fires OnEvent on enable when the running platform equals platform, and once more if it also
 * appears in morePlatforms, so listing it in both fires twice.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Platform/OnEnable")]
public class AccessIfPlatformIsHandler : AccessEventHandler {
	
	public RuntimePlatform platform;
	public RuntimePlatform[] morePlatforms;
	
	internal override void AOnEnable()
	{
		if(Application.platform==platform)
			OnEvent();
		if(morePlatforms!=null)
		{
			for(int i = 0; i < morePlatforms.Length; ++i)
				if(Application.platform == morePlatforms[i])
				{
					OnEvent();
					break;
				}
		}
	}
}
