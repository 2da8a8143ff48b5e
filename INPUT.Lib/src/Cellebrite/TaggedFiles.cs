/*
 * Collects repeated file elements into the File type, starting from an empty list.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot( ElementName = "taggedFiles", Namespace = "http://pa.cellebrite.com/report/2.0" )]
public class TaggedFiles
{
	[XmlElement( ElementName = "file", Namespace = "http://pa.cellebrite.com/report/2.0" )]
	public List<File> Files { get; set; } = [];
}
