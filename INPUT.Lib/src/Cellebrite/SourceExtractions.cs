/*
 * Maps sourceExtractions to its single extractionInfo child, which stays null if that child is
 * missing.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot( ElementName = "sourceExtractions", Namespace = "http://pa.cellebrite.com/report/2.0" )]
public class SourceExtractions
{
	[XmlElement( ElementName = "extractionInfo", Namespace = "http://pa.cellebrite.com/report/2.0" )]
	public ExtractionInfo ExtractionInfo { get; set; } = null!;
}
