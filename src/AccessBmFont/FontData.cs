/*
 * Holds one bitmap font's settings and assets: the source font, size, padding, character set,
 * texture size limit, texture, material and parsed metrics. CreateFromFiles ties these together at
 * load time by giving the material the texture and parsing infoFile into info.
 */
using System;
using UnityEngine;

namespace AccessBmFont
{
	
[Serializable]
public class FontData {
	public Font font;
	public int size;
	public int padding;
	public int paddingChars;
	public Texture2D texture;
	public FontFile info;
	public TextAsset infoFile;
	public Material material;
	[HideInInspector]
	public bool isEditorUnfoldFont;
	[HideInInspector]
	public bool isEditorUnfoldChars;
	[HideInInspector]
	public bool isEditorUnfoldTexPreview;
	public string name = string.Empty;
	public string chars = charsDefault;
	public int maxTextureSize = 512;
	
	/// <summary>
	/// The three presets share the same digits, punctuation and trailing space, and differ only in
	/// which letter cases they include.
	/// </summary>
	private static string charsDefault = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890`-=[];'\\,./~!@#$%^&*()_+{}:\"|<>? ";
	private static string charsUpper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890`-=[];'\\,./~!@#$%^&*()_+{}:\"|<>? ";
	private static string charsLower = "abcdefghijklmnopqrstuvwxyz1234567890`-=[];'\\,./~!@#$%^&*()_+{}:\"|<>? ";
	
	public void SetCharsDefault() {
		chars = charsDefault;
	}
	
	public void SetCharsUpper() {
		chars = charsUpper;
	}
	
	public void SetCharsLower() {
		chars = charsLower;
	}
	
	/// <summary>
	/// Shallow copy: the new object refers to the same font, texture, info, infoFile and material.
	/// paddingChars and the fold flags are not copied and keep their defaults.
	/// </summary>
	public FontData Clone() {
		return new FontData() {
			name = name,
			font = font,
			size = size,
			chars = chars,
			padding = padding,
			maxTextureSize = maxTextureSize,
			texture = texture,
			info = info,
			infoFile = infoFile,
			material = material
		};
	}
	
	public void Create() {
	}
	
	/// <summary>
	/// Does nothing without a texture. A material is built from fontMaterial only once and reused
	/// after that. A missing infoFile throws while playing but returns quietly in the editor,
	/// leaving info as it was.
	/// </summary>
	public void CreateFromFiles(Material fontMaterial) {
		if(texture == null)
			return;
		
		if(material == null) {
			material = new Material(fontMaterial);
			material.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSave | HideFlags.NotEditable;
		}
		material.mainTexture = texture;
		
		if(infoFile == null) {
			if(Application.isPlaying)
				throw new Exception("Texture/information files are missing for font '" + name + "'");
			return;
		}
		
		info = FontSerializer.Load(infoFile.text);
	}
};

}
