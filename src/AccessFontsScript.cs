/*
 * Scene-wide access point to the configured fonts: the instance that wakes first, or the first one
 * found on demand, becomes the shared one, and Init builds every font from its files using the
 * shared text material.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using AccessBmFont;

public class AccessFontsScript : MonoBehaviour {
	private static AccessFontsScript instance;
	
	public Material fontMaterial;
	
	public int numFonts;
	public List<FontData> fonts = new List<FontData>();
	
	[HideInInspector]
	public bool isNumFontsEdited;
	
	// singleton instance
	public static AccessFontsScript Instance {
		get {
			// Lazy lookup covers reads that happen before any Awake, and Init runs on the object
			// it finds.
			if (!instance) {
				instance = (AccessFontsScript)FindObjectOfType(typeof(AccessFontsScript));
				if (instance != null) {
					instance.Init();
				}
			}
			return instance;
		}
	}
	
	void Awake() {
		if (!instance) {
			instance = this;
		}
		Init();
	}
	
	public void Init() {
		if (fontMaterial == null) {
			throw new System.Exception("Material for GUI text not specified");
		}
		
		foreach (FontData font in fonts) {
			font.CreateFromFiles(fontMaterial);
		}
	}
	
	/// <summary>
	/// Linear search by name: with duplicate names the first one wins, and null comes back when
	/// nothing matches.
	/// </summary>
	public FontData GetFont(string fontName) {
		foreach (FontData font in fonts) {
			if (font.name == fontName) {
				return font;
			}
		}
		
		return null;
	}
}
