/*
 * Polls Screen.width every 0.1 seconds while playing, fires OnEvent when it differs from the last
 * recorded width, and then records the new width. With usingFsm set, changes count only while one
 * of fsmStates is active, so a change seen while none is active stays pending until one becomes
 * active. Height changes are ignored.
 */
using UnityEngine;
using System.Collections;

using ACCESS.Attributes;

[Group("Screen")]
public class AccessOnScreenChanged : AccessEventHandler {
	
	private float _width;
	
	private void Start()
	{
		_width = Screen.width;
		if(Application.isPlaying)
			StartCoroutine("ScreenChecker");
	}
	
	private IEnumerator ScreenChecker()
	{
		while(Application.isPlaying)
        {
            yield return new WaitForSeconds(0.1f);
            if (usingFsm)
            {
                if(ACCESS.FSM.FSMCore.IsAnyStateActive(fsmStates) && Screen.width != _width)
                {
                    OnEvent();
                    _width = Screen.width;
                }
            }
            else
            {
                if(Screen.width != _width)
                {
                    OnEvent();
                    _width = Screen.width;
                }
            }
		}
	}
}
