/*
 * XML-mapped record for one font texture page: its id and its image file name.
 */
using System;
using System.Xml.Serialization;

namespace AccessBmFont
{
	
[Serializable]
public class FontPage {
	[XmlAttribute("id")]
	public int ID { get; set; }
	
	[XmlAttribute("file")]
	public string File { get; set; }
};

}
