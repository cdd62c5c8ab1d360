/*
 * XML-mapped record for the font's common block: the distance between lines and the size of the
 * texture pages.
 */
using System;
using System.Xml.Serialization;

namespace AccessBmFont
{
	
[Serializable]
public class FontCommon {
	[XmlAttribute("lineHeight")]
	public int LineHeight { get; set; }
	
	[XmlAttribute("scaleW")]
	public int ScaleW { get; set; }
	
	[XmlAttribute("scaleH")]
	public int ScaleH { get; set; }
};

}
