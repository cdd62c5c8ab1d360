/*
 * Exposes three serialized gun pivot transforms as read-only properties, which ShipGunPivots
 * searches by position.
 */
using Obvobex.Vizio;
using UnityEngine;

public class ShipGunPivotSet : MonoBehaviourExtended {

	[SerializeField]
	private Transform MainGun;
	
	[SerializeField]
	private Transform Gun1;
	
	[SerializeField]
	private Transform Gun2;

	public Transform GunMainPivot		{ get { return MainGun; } }
	public Transform Gun1Pivot			{ get { return Gun1; } }
	public Transform Gun2Pivot			{ get { return Gun2; } }
}
