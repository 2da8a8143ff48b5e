/*
 * Maps timeZoneConfigurations attributes. The two flags are read as XML booleans and stay false
 * when absent. SelectedTimeZone is null when its attribute is missing.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot( ElementName = "timeZoneConfigurations", Namespace = "http://pa.cellebrite.com/report/2.0" )]
public class TimeZoneConfigurations
{
	[XmlAttribute( AttributeName = "enableDaylightSavings" )]
	public bool EnableDaylightSavings { get; set; }

	[XmlAttribute( AttributeName = "enableAutomaticallyConvertToUTC" )]
	public bool EnableAutomaticallyConvertToUTC { get; set; }

	[XmlAttribute( AttributeName = "selectedTimeZone" )]
	public string SelectedTimeZone { get; set; } = null!;
}
