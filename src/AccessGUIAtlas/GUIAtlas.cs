/*
 * Keeps a GUI atlas: its textures, one material per texture, and a text asset that maps each style
 * and style state to a rectangle in one of those textures. In the editor, SaveRects turns the
 * in-memory map into XML. At runtime, CreateFromFiles prepares the materials and then LoadRects
 * reads the XML back into a lookup keyed by style name and then state, which GetTextureRegion
 * queries. GUIAtlasComparer orders atlases by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using AccessTexturePacker;

namespace AccessGUIAtlas {
	/// <summary>
	/// One serialized entry of the info file: a style, one of its states, its rectangle, and the
	/// position of its texture in textures.
	/// </summary>
	public class StyleTextureRegionInfo {
		public string styleName;
		public AccessStyleState styleState;
		public Rect rect;
		public int textureIndex;
	}
	
	public class GUIAtlasComparer : IComparer<GUIAtlas> {
		/// <summary>
		/// String.Compare with two strings is culture-sensitive, so the order follows the current
		/// culture.
		/// </summary>
		public int Compare(GUIAtlas atlas1, GUIAtlas atlas2) {
      		return String.Compare(atlas1.name, atlas2.name);
		}
	}
	
	[Serializable]
	public class GUIAtlas {
		public string name;
		public List<Material> materials;
		public List<Texture2D> textures;
		public TextAsset infoFile;
		
		[NonSerialized]
		private Dictionary<string, Dictionary<AccessStyleState, TextureRegion>> styleRegions;
		
		[HideInInspector]
		public bool isEditorUnfoldAtlas;
		[HideInInspector]
		public bool[] isEditorUnfoldTexPreview;
		
		private static void ClearGUIState(GUIStyleState state) {
		}
		
		/// <summary>
		/// Walks every style in the skin and passes each of its eight states, the plain and "on"
		/// variants of normal, active, hover and focused, to ClearGUIState.
		/// </summary>
		public static void ClearGUISkin(GUISkin skin) {
			IEnumerator styleEnumerator = skin.GetEnumerator();
			while (styleEnumerator.MoveNext()) {
				GUIStyle style = (GUIStyle) styleEnumerator.Current;
				
				ClearGUIState(style.normal);
				ClearGUIState(style.active);
				ClearGUIState(style.hover);
				ClearGUIState(style.focused);
				ClearGUIState(style.onNormal);
				ClearGUIState(style.onActive);
				ClearGUIState(style.onHover);
				ClearGUIState(style.onFocused);
			}
		}
		
		#region editor internals
		public void Create(Material material, GUISkin skin, int maxTextureSize, int textureWidth = 0, int textureHeight = 0) {
		}
		
		public string SaveRects() {
			List<StyleTextureRegionInfo> styleTextureInfos = new List<StyleTextureRegionInfo>();
			foreach (KeyValuePair<string, Dictionary<AccessStyleState, TextureRegion>> pair in styleRegions) {
					foreach (KeyValuePair<AccessStyleState, TextureRegion> stateRegion in pair.Value) {
						StyleTextureRegionInfo info = new StyleTextureRegionInfo();
						info.styleName = pair.Key;
						info.styleState = stateRegion.Key;
						info.rect = stateRegion.Value.rect;
						// IndexOf returns -1 when the region's texture is not in textures, and
						// that -1 is written out unchanged.
						info.textureIndex = textures.IndexOf(stateRegion.Value.texture);
						styleTextureInfos.Add(info);
					}
			}
			XmlSerializer serializer =
				new XmlSerializer(typeof(List<StyleTextureRegionInfo>));
			StringBuilder sb = new StringBuilder();
			TextWriter textWriter = new StringWriter(sb);
			serializer.Serialize(textWriter, styleTextureInfos);
			textWriter.Close();
			
			return sb.ToString();
		}
		#endregion
		
		#region runtime functions
		public void LoadRects() {
			// Each call rebuilds the map from scratch, so entries from an earlier load are
			// dropped.
			styleRegions = new Dictionary<string, Dictionary<AccessStyleState, TextureRegion>>();
			XmlSerializer serializer =
				new XmlSerializer(typeof(List<StyleTextureRegionInfo>));
			
			TextReader textReader = new StringReader(infoFile.text);
			
			// Use the Deserialize method to restore the object's state.
			List<StyleTextureRegionInfo> styleTextureInfos =
				(List<StyleTextureRegionInfo>) serializer.Deserialize(textReader);
			
			foreach (StyleTextureRegionInfo info in styleTextureInfos) {
				// The inner state map for a style is created the first time that style appears.
				if (!styleRegions.ContainsKey(info.styleName)) {
					styleRegions.Add(info.styleName, new Dictionary<AccessStyleState, TextureRegion>());
				}
				
				Dictionary<AccessStyleState, TextureRegion> regionStates = styleRegions[info.styleName];
				// Add throws if the same style and state appear twice, and textureIndex must be a
				// valid position in textures.
				regionStates.Add(info.styleState, new TextureRegion(textures[info.textureIndex], info.rect));
			}
		}
		
		/// <summary>
		/// Throws instead of returning null when either the style or the state is missing.
		/// </summary>
		public TextureRegion GetTextureRegion(string style, AccessStyleState state) {
			if (!styleRegions.ContainsKey(style)) {
				throw new System.Exception("GUI atlas doesn't contain style '" + style + "'");
			}
			
			Dictionary<AccessStyleState, TextureRegion> states = styleRegions[style];
			if (!states.ContainsKey(state)) {
				throw new System.Exception("GUI atlas doesn't contain state '" + state + "' for style '" + style + "'");
			}
			
			return states[state];
		}
		
		// init from files
		public void CreateFromFiles(Material atlasMaterial) {
			// An atlas with no textures is skipped without error, and its region map stays unset.
			if (textures == null || textures.Count == 0) {
				return;
			}
			
			if (infoFile == null) {
				// A missing info file is an error only in play mode; in the editor the atlas is
				// just left unloaded.
				if (Application.isPlaying) {
					throw new System.Exception("Texture/information files are missing for atlas '" + name + "'");
				}
				else {
					return;
				}
			}
			
			if (materials == null) {
				materials = new List<Material>();
			}
			
			// Pads materials with copies of atlasMaterial until there is one per texture; any
			// materials beyond textures.Count are left as they are.
			if (materials.Count < textures.Count) {
				for (int i = materials.Count; i < textures.Count; i++) {
					materials.Add(new Material(atlasMaterial));
				}
			}
			
			for (int i = 0; i < textures.Count; i++) {
				Texture2D tex = textures[i];
				if (materials[i] == null) {
					materials[i] = new Material(atlasMaterial);
				}
				
				materials[i].mainTexture = tex;
				materials[i].mainTextureOffset = Vector2.zero;
				// HideAndDontSave keeps the generated materials out of the hierarchy and out of
				// saved scenes.
				materials[i].hideFlags = HideFlags.HideAndDontSave;
			}
			
			LoadRects();
		}
		#endregion
	}
}
