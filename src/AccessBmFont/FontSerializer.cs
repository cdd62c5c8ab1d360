/*
 * Converts FontFile objects to and from XML text with XmlSerializer. Load parses a string and
 * calls CreateCharArray on the result before returning it, so callers get a ready lookup. Save
 * writes the object back out as a string.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace AccessBmFont
{
public static class FontSerializer {
	public static FontFile Load(string text) {
		XmlSerializer deserializer = new XmlSerializer(typeof(FontFile));
		TextReader reader = new StringReader(text);
		XmlTextReader xmlReader = new XmlTextReader(reader);
		// With no resolver set, the reader fetches no external resources that the XML may
		// reference.
		xmlReader.XmlResolver = null;
		FontFile file = (FontFile)deserializer.Deserialize(xmlReader);
		reader.Close();
		file.CreateCharArray();
		return file;
	}
	
	public static string Save(FontFile info) {
		XmlSerializer serializer = new XmlSerializer(typeof(FontFile));
		StringBuilder builder = new StringBuilder();
		TextWriter writer = new StringWriter(builder);
		serializer.Serialize(writer, info);
		writer.Close();
		return builder.ToString();
	}
};

}
