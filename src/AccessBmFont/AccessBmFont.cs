/*
 * Holds bitmap-font data read from XML: font info, common settings, pages, glyphs and kerning
 * pairs, plus a character lookup built from the glyph list. CreateCharArray has to run after Chars
 * is filled and before GetChar, or every GetChar call throws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AccessBmFont {
	public struct Rectangle {
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public Rectangle(int _X, int _Y, int _Width, int _Height) {
			X = _X;
			Y = _Y;
			Width = _Width;
			Height = _Height;
		}
    }
	
	[Serializable]
	[XmlRoot("font")]
	public class FontFile {
		private Dictionary<char, FontChar> charDict = new Dictionary<char, FontChar>();
		
	    [XmlElement("info")]
	    public FontInfo Info {
	       	get; set;
	    }
	
		[XmlElement("common")]
	     public FontCommon Common {
	        get; set;
		}
		
		[XmlArray("pages"), XmlArrayItem("page")]
		public List<FontPage> Pages {
			get; set;
		}
		
		[XmlArray("chars"), XmlArrayItem("char")]
		public List<FontChar> Chars {
			get; set;
		}

		[XmlArray("kernings"), XmlArrayItem("kerning")]
		public List<FontKerning> Kernings {
			get; set;
		}
		
		public FontChar GetChar(char c) {
			FontChar fontChar;
			// Throws both when the character was never indexed and when its stored entry is null.
			if (!charDict.TryGetValue(c, out fontChar) || fontChar == null) {
				throw new Exception("Font doesn't contain character '" + c + "'");
			}
			return fontChar;
		}
		
		/// <summary>
		/// A later glyph with the same ID overwrites an earlier one; IDs are cast to char, so
		/// values above 65535 wrap around.
		/// </summary>
		public void CreateCharArray() {
			foreach (FontChar fontChar in Chars) {
				charDict[(char)fontChar.ID] = fontChar;
			}
		}
	}
}
