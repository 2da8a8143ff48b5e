/*
 * Maps an ownerid report element: an optional direction attribute and the element's text.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot( ElementName = "ownerid", Namespace = "http://pa.cellebrite.com/report/2.0" )]
public class Ownerid
{
	[XmlAttribute( AttributeName = "direction" )]
	public string? Direction { get; set; }

	[XmlText]
	public string Text { get; set; } = null!;
}
