/*
 * Gives a static method, a four-argument method and a message handler that only log their
 * arguments.
 */
using UnityEngine;

public class TestInvkoeMonobeh : MonoBehaviour
{
	public static int staticVal;
	public int dynamicVal;
	
	public static void SetGameObject(GameObject t)
	{
		Debug.Log("t = "+ (t != null ? t.name : "null object" ),t);
	}
	
	public void func1(string preved, int data,string medved, float secs)
	{
		Debug.Log(string.Format("p1: {0}, p2: {1}, p3: {2}, p3: {3}",preved,data,medved,secs));
	}
	
	public  void OnMsg(object arg)
    {
        // Arguments that are not GameObjects are ignored.
        if (arg != null && arg is GameObject)
        {
			var go = (GameObject)arg;
			Debug.Log("game object name of message = "+go.name, go);
        }
    }
}
