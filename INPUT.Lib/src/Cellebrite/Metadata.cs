/*
 * A named group of items, serialized as a metadata element whose section attribute labels the
 * group, such as the "MetaData" and "File" sections that File builds. Items appear as repeated
 * item children without a wrapper element.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot(ElementName = "metadata", Namespace = "http://pa.cellebrite.com/report/2.0")]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "Need to allow this to be INPUT inted by XmlSerializer, Don't ask why")]
public class Metadata
{
    public Metadata()
    {

    }

    public Metadata(string section)
    {
        Section = section;
    }

    [XmlElement(ElementName = "item", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public List<Item> Items { get; set; } = [];

    [XmlAttribute(AttributeName = "section")]
    public string Section { get; set; }
}
