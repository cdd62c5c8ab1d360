/*
 * Static pass-through to UnityEngine.Input, so mouse buttons, mouse position, keys by name and
 * axes are all read in one place; each member hands its argument to the matching Input call and
 * returns the result unchanged.
 */
using System;
using UnityEngine;

public static class AccessInputManager
{
	public static bool GetMouseButton (int button)
	{
		return Input.GetMouseButton(button);
	}
	
	public static bool GetMouseButtonDown (int button)
	{
		return Input.GetMouseButtonDown(button);
	}
	
	public static bool GetMouseButtonUp (int button)
	{
		return Input.GetMouseButtonUp(button);
	}
	
	public static Vector3 mousePosition {
		get {
			return Input.mousePosition;
		}
	}
	
	public static bool GetKey (string name)
	{
		return Input.GetKey(name);
	}
	
	public static bool GetKeyDown (string name)
	{
		return Input.GetKeyDown(name);
	}
	
	public static bool GetKeyUp (String name)
	{
		return Input.GetKeyUp(name);
	}
	
	public static float GetAxis (String name)
	{
		return Input.GetAxis(name);
	}
}
