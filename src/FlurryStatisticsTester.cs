using UnityEngine;

/// <summary>
/// An empty component with no fields, methods or behaviour defined.
/// </summary>
public class FlurryStatisticsTester : MonoBehaviour
{
	
}
