/*
 * Acts as the root GUI layout and as a scene-wide singleton. On Start, and on every edit-mode
 * frame, Init picks the camera and records its pixel size as the root rect. It then derives the
 * pixel-to-world ratio that child layouts read through ratioScreenToWorld, places this object
 * where the camera sees it, and parses, creates and initializes the children in that order. The
 * Instance getter finds and initializes the object lazily when asked before Start.
 */
using System;
using UnityEngine;
using System.Reflection;
using Obvobex.AGUI.VisionData;
using Obvobex.AGUI.FSM;

[Obvobex.AGUI.Attributes.Group("Layout/GUI Layout")]
[ExecuteInEditMode]
public class GUIScript : LayoutScript {
	#region Static Methods
	
	public static Vector2 GetScreenAspectRatio()
	{
		float _allowedDeviation = 0.03f;
		
		float _width = Screen.width;
		float _height = Screen.height;
		
		float _ratio;
		
		if (_width > _height)
		{
			_ratio = _width / _height;
		}
		else
		{
			_ratio = _height / _width;
		}
		
		// Each standard ratio owns a band of ±0.03, and the bands are tested in ascending order.
		// So 1920×1080 (1.777…) or its portrait form lands in 16:9, and anything above 1.807
		// returns 1:1.
		if (_ratio < 1.333f - _allowedDeviation)
		{
			return new Vector2(4, 3);
		}
		else if (_ratio < 1.333f + _allowedDeviation)
		{
			return new Vector2(4, 3);
		}
		else if (_ratio < 1.5f - _allowedDeviation)
		{
			return new Vector2(3, 2);
		}
		else if (_ratio < 1.5f + _allowedDeviation)
		{
			return new Vector2(3, 2);
		}
		else if (_ratio < 1.6f - _allowedDeviation)
		{
			return new Vector2(16, 10);
		}
		else if (_ratio < 1.6f + _allowedDeviation)
		{
			return new Vector2(16, 10);
		}
		else if (_ratio < 1.777f - _allowedDeviation)
		{
			return new Vector2(16, 9);
		}
		else if (_ratio < 1.777f + _allowedDeviation)
		{
			return new Vector2(16, 9);
		}
		else 
		{
			return new Vector2(1, 1);
		}
	}
	
	// Instance
	private static GUIScript instance = null;
	/// <summary>
	/// Lazily finds the scene's GUIScript and runs its Init on first access, so callers earlier
	/// than its Start still get ratios; it stays null when none exists.
	/// </summary>
	public static GUIScript Instance
	{
		get
		{
			if (!instance)
			{
			    instance = (GUIScript)FindObjectOfType(typeof(GUIScript));
				if (instance != null)
				{
					instance.Init();
				}
			}
			
			return instance;
		}
	}
	
	public static Vector2 GetMainGameViewSize()
	{
		System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
		System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView",System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		System.Object Res = GetSizeOfMainGameView.Invoke(null,null);
		return (Vector2)Res;
	}
	#endregion
	
	#region Public Members
	
	public Camera guiCamera = null;
	public GUISkin skin = null;
	
	public Vector2 ScreenSize
	{
		get
		{
			return screenSize;
		}
	}
	private Vector2 screenSize;
	
	public Vector2 ratioScreenToWorld
	{
		get
		{
			return ratio;
		}
	}

	public bool renderRects = true;
	public bool enableLayouting = true;

	#endregion

	#region Private Methods
	
	private Vector2 ratio = new Vector2();
	
	void Init()
	{
		guiScript = this;

		// Getting camera
		if (guiCamera == null)
		{
			guiCamera = Camera.main;
			
			// Add obvobex gui camera component to camera
			if (guiCamera.GetComponent<ObvobexGuiCamera>() == null)
			{
				guiCamera.gameObject.AddComponent<ObvobexGuiCamera>();
			}
		}
		
		screenSize = new Vector2(guiCamera.pixelWidth, guiCamera.pixelHeight);
		rect = new Rect(0.0f, 0.0f, guiScript.ScreenSize.x, guiScript.ScreenSize.y);
		
		// Set layout transform position
		float _screenRatio = screenSize.x / screenSize.y;
		
		if (guiCamera.isOrthoGraphic)
		{
			guiCamera.orthographicSize = 1.0f;
			// With orthographic size 1 on an 800×600 camera, ratio.x = 1·1.333/400 and ratio.y =
			// 1/300, both about 0.0033 world units per pixel, so pixel rects convert uniformly on
			// both axes.
			ratio.x = guiCamera.orthographicSize * _screenRatio / (0.5f * guiScript.ScreenSize.x);
			ratio.y = guiCamera.orthographicSize / (0.5f * guiScript.ScreenSize.y);
			
			Vector3 _screenCenter = guiCamera.ScreenToWorldPoint(rect.center);
			_screenCenter.z = transform.position.z;
			transform.position = _screenCenter;
		}
		else
		{
			guiCamera.transparencySortMode = TransparencySortMode.Orthographic;

			guiCamera.transform.position = new Vector3(guiCamera.transform.position.x, guiCamera.transform.position.y, 0.0f);
			// Placing the layout 1/tan(fov/2) in front of the camera makes the visible half-height
			// there exactly one unit, matching the orthographic case, so the same ratio formulas
			// apply.
			guiScript.transform.position = new Vector3(guiCamera.transform.position.x, guiCamera.transform.position.y, guiCamera.transform.position.z + 1.0f / Mathf.Tan(0.5f * guiCamera.fieldOfView * Mathf.Deg2Rad));
			
			ratio.x = _screenRatio / (0.5f * guiScript.ScreenSize.x);
			ratio.y = 1.0f / (0.5f * guiScript.ScreenSize.y);
		}
		
		// Initializing
		ParseChildren ();
		CreateContentChildren ();
		InitChildren ();
	}
	
	void Start()
	{
		if (!instance)
		{
			instance = this;
		}
		
		Init();
	}
	
	void Update()
	{		
		if (!Application.isPlaying)
		{
			Start();
		}
	}
	
	#endregion
}
