/*
 * XML-mapped record for the font's info block: the size the glyphs were rendered at.
 */
using System;
using System.Xml.Serialization;

namespace AccessBmFont
{
	
[Serializable]
public class FontInfo {
	[XmlAttribute("size")]
	public int Size { get; set; }
};

}
