/*
 * Holds the text fonts as a singleton. Awake, and every edit-mode frame, picks the camera,
 * computes a pixel-to-world ratio from the camera's current orthographic size and aspect, then
 * builds every FontData in fonts from its files with fontMaterial. The Instance getter finds and
 * initializes the object lazily when asked before Awake.
 */
using System;
using System.Collections.Generic;
using AccessBmFont;
using UnityEngine;
using Obvobex.AGUI.VisionData;

[Obvobex.AGUI.Attributes.Group("Text/GUI Text")]
public class GUITextScript : MonoBehaviour
{
	#region Static Methods
	
	// Instance
	private static GUITextScript instance = null;
	public static GUITextScript Instance
	{
		get
		{
			if (!instance)
			{
			    instance = (GUITextScript)FindObjectOfType(typeof(GUITextScript));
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
	public Material fontMaterial = null;
	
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
	
	// All fonts
	public List<FontData> fonts = new List<FontData>();

	// Editor
	[HideInInspector]
	public bool isEditorUnfoldFonts = false;
	[HideInInspector]
	public bool isNumFontsEdited = false;
	[HideInInspector]
	public int numFonts;

	/// <summary>
	/// Linear scan that returns the first font whose name matches exactly, so later duplicates are
	/// unreachable; an unknown name returns null.
	/// </summary>
	public FontData GetFont (string fontName)
	{
		foreach (FontData _font in fonts)
		{
			if (_font.name == fontName) return _font;
		}
		
		return null;
	}

	#endregion
	
	#region Private Methods

	private Vector2 ratio = new Vector2();

	// Init
	void Init()
	{
		// Init camera
		if (guiCamera == null)
		{
			guiCamera = Camera.main;
			if (guiCamera.GetComponent<ObvobexGuiCamera>() == null)
			{
				guiCamera.gameObject.AddComponent<ObvobexGuiCamera>();
			}
		}
		
		screenSize = new Vector2(guiCamera.pixelWidth, guiCamera.pixelHeight);
		// Unlike GUIScript, this reads the camera's orthographic size instead of forcing it to 1,
		// so the ratio follows whatever size the camera has.
		ratio.x = guiCamera.orthographicSize * guiCamera.aspect / (0.5f * screenSize.x);
		ratio.y = guiCamera.orthographicSize / (0.5f * screenSize.y);
		
		if (fontMaterial == null)
		{
			// The exception fires after the ratio is set but before any font is built, so a
			// missing material leaves every font unbuilt.
			throw new System.Exception("Material for GUI text not specified");
		}
	
		// Init fonts
		foreach (FontData _font in fonts)
		{
			_font.CreateFromFiles(fontMaterial);
		}
	}
	
	void Awake()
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
			Awake ();
		}
	}
		
	#endregion
}
