/*
 * Maps the projectConfigurations element; TimeZoneConfigurations stays null when that child is
 * absent.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot( ElementName = "projectConfigurations", Namespace = "http://pa.cellebrite.com/report/2.0" )]
public class ProjectConfigurations
{
	[XmlElement( ElementName = "timeZoneConfigurations", Namespace = "http://pa.cellebrite.com/report/2.0" )]
	public TimeZoneConfigurations? TimeZoneConfigurations { get; set; }
}
