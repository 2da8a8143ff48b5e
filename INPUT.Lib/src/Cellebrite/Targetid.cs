/*
 * Maps targetid: the ismodel attribute as raw text, plus the element's text content.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot( ElementName = "targetid", Namespace = "http://pa.cellebrite.com/report/2.0" )]
public class Targetid
{
	[XmlAttribute( AttributeName = "ismodel" )]
	public string Ismodel { get; set; } = null!;

	[XmlText]
	public string Text { get; set; } = null!;
}
