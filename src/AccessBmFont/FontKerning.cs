/*
 * XML-mapped kerning pair: amount applies when the character with id first is followed by the
 * character with id second.
 */
using System;
using System.Xml.Serialization;

namespace AccessBmFont
{
	
[Serializable]
public class FontKerning {
	[XmlAttribute("first")]
	public int First { get; set; }
	
	[XmlAttribute("second")]
	public int Second { get; set; }
	
	[XmlAttribute("amount")]
	public int Amount { get; set; }
};

}
