/*
 * Fires OnEvent with the other collider for the one trigger callback chosen by TriggerEventType,
 * and only when the other object's layer is in TriggerLayerMask.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("GCS")]
public class ObvobexGcsOnTrigger : AccessEventHandler
{
	public GCS_TriggerEventType TriggerEventType;
	public int TriggerLayerMask;
	
	// === if we ask for a trigger enter event .) === //
	void OnTriggerEnter (Collider other)
	{	
		if(TriggerEventType != GCS_TriggerEventType.TriggerEnter)
			return;
		
		// A layer number becomes a single mask bit. For layer 8 that bit is 256, so the event
		// passes when TriggerLayerMask includes 256.
		int otherObjLayerMask = 1 << other.gameObject.layer;
		
		if((otherObjLayerMask & TriggerLayerMask) > 0)
			OnEvent(other);
	}
	
	// === if we ask for a trigger exit event .) === //
	void OnTriggerExit (Collider other)
	{	
		if(TriggerEventType != GCS_TriggerEventType.TriggerExit)
			return;
		
		// Same layer test as on enter: one bit per layer, checked against TriggerLayerMask.
		int otherObjLayerMask = 1 << other.gameObject.layer;
		if((otherObjLayerMask & TriggerLayerMask) > 0)
			OnEvent(other);
	}
	
	// === if we ask for a trigger stay event .) === //
	void OnTriggerStay (Collider other)
	{
		if(TriggerEventType != GCS_TriggerEventType.TriggerStay)
			return;
		
		// Stay runs on every physics step while the other collider stays inside, so this can fire
		// many times.
		int otherObjLayerMask = 1 << other.gameObject.layer;
		if((otherObjLayerMask & TriggerLayerMask) > 0)
			OnEvent(other);
	}
}
