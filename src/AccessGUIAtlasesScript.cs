/*
 * Scene-wide holder of the GUI atlases, with the same singleton pattern as the font holder. Awake
 * or the first Instance read picks the shared object, and Init has each atlas build its materials
 * and regions from the shared atlas material, throwing if that material is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using AccessGUIAtlas;

public class AccessGUIAtlasesScript : MonoBehaviour {
	private static AccessGUIAtlasesScript instance;
	
	public Material atlasMaterial;
	
	public GUISkin skin;
	// true - create textures using Unity, false - specify rects by your own packer
	public bool useUnityPacker = true;
	// for Unity packer
	public int maxTextureSize = 2048;
	// for custom packer
	public int textureWidth = 512;
	public int textureHeight = 512;
	
	public List<GUIAtlas> atlases = new List<GUIAtlas>();
	
	// singleton instance
	public static AccessGUIAtlasesScript Instance {
		get {
			if (!instance) {
				instance = (AccessGUIAtlasesScript)FindObjectOfType(typeof(AccessGUIAtlasesScript));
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
		if (atlasMaterial == null) {
			throw new System.Exception("Material for GUI atlas not specified");
		}
		
		foreach (GUIAtlas atlas in atlases) {
			atlas.CreateFromFiles(atlasMaterial);
		}
	}
	
	/// <summary>
	/// Returns the first atlas whose name matches, or null when none does.
	/// </summary>
	public GUIAtlas GetAtlas(string name) {
		foreach (GUIAtlas atlas in atlases) {
			if (atlas.name == name) {
				return atlas;
			}
		}
		
		return null;
	}
}
