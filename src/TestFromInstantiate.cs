/*
 * Prints a console message from Awake, after base.Awake, whenever an instance wakes.
 */
using UnityEngine;
using Obvobex.Vizio;

public class TestFromInstantiate : MonoBehaviourExtended
{	
	protected override void Awake ()
	{
		base.Awake ();
		print("Test Script instantiated");
	}
}
