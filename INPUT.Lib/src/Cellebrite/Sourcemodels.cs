/*
 * Maps sourcemodels; Ownerid stays null when no ownerid child exists.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot( ElementName = "sourcemodels", Namespace = "http://pa.cellebrite.com/report/2.0" )]
public class Sourcemodels
{
	[XmlElement( ElementName = "ownerid", Namespace = "http://pa.cellebrite.com/report/2.0" )]
	public Ownerid? Ownerid { get; set; }
}
