/*
 * Maps sourceInfo to its nodeInfo child, which stays null when that child is missing.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot( ElementName = "sourceInfo", Namespace = "http://pa.cellebrite.com/report/2.0" )]
public class SourceInfo
{
	[XmlElement( ElementName = "nodeInfo", Namespace = "http://pa.cellebrite.com/report/2.0" )]
	public NodeInfo NodeInfo { get; set; } = null!;
}
