/*
 * Holds a static Instance, set by the last ShipGunPivots to wake, together with the pivot sets
 * found among its children at Awake. GetNearestGunSet picks the set closest to the camera tagged
 * GUI_CameraAround, and pressing E logs that set.
 */
using Obvobex.Vizio;
using UnityEngine;

public class ShipGunPivots : MonoBehaviourExtended {

	public static ShipGunPivots Instance { get; private set; }
	
	protected ShipGunPivotSet[] gunPivotSets;
	
	private Camera aroundCamera;

	protected override void Awake ()
	{
		base.Awake ();
		
		Instance = this;
		
		gunPivotSets = GetComponentsInChildren<ShipGunPivotSet>();
		aroundCamera = GameObject.FindGameObjectWithTag("GUI_CameraAround").camera;
	}

	/// <summary>
	/// Despite its name, euler holds the camera position. The comparison is strict, so on equal
	/// distances the first set in child order wins. With no sets it returns null.
	/// </summary>
	public ShipGunPivotSet GetNearestGunSet {
		get {
			
			if (aroundCamera == null)
			{
				return null;
			}
			
			ShipGunPivotSet nearest = null;
			float minDelta = float.MaxValue;
			Vector3 euler = aroundCamera.transform.position;
			
			for (int i = 0, cnt = gunPivotSets.Length; i < cnt; i++)
			{
				Vector3 pivot = gunPivotSets[i].Transform.position;
				float delta = Vector3.Distance(pivot, euler);
				if (delta < minDelta)
				{
					minDelta = delta;
					nearest = gunPivotSets[i];
				}
			}
			return nearest;
		}
	}
	
	// Update is called once per frame
	void Update () {
			
		if (Input.GetKeyDown(KeyCode.E))
		{
			ShipGunPivotSet gunPivotSet = Instance.GetNearestGunSet;
			if (gunPivotSet != null)
				Debug.Log("neares gun pivot = "+gunPivotSet.gameObject, gunPivotSet.gameObject);
		}
	}
}
