/*
 * Has only an empty Start, so it does nothing at runtime.
 */
using UnityEngine;

public class SetQuality : MonoBehaviour {
	void Start () {
	}
}
