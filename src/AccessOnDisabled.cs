/*
 * AOnDisable fires OnEvent unless the clear-listeners callback that Start registers with Manager
 * has already run and set _valid to false.
 */
using UnityEngine;
using ACCESS.Message;

/// <summary>
/// Should not inherite AccessOnDisable since it is made to detect if it is destroyed or just disabled
/// </summary>
public class AccessOnDisabled : AccessEventHandler
{
	private bool _valid = true;
	
	private void Start()
	{
		_valid = true;
		Manager.OnClearListenersRegister(delegate() {
			_valid = false;
		});
	}
	
	internal override void AOnDisable()
	{
		if(_valid)
			OnEvent();
	}
}
