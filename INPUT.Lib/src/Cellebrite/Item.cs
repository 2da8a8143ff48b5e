/*
 * One name/value entry of a metadata section. The internal constructors take the name from
 * GetDescription of the enum value. The value is kept in Content, which XmlSerializer ignores; it
 * is written and read instead as a single CDATA text node through CDataContent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;

using INPUT.Lib.Cellebrite.Enumerations;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Cellebrite;

[XmlRoot(ElementName = "item", Namespace = "http://pa.cellebrite.com/report/2.0")]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "Need to allow this to be INPUT inted by XmlSerializer, Don't ask why")]
public class Item
{
    public Item()
    {
    }

    internal Item(FileItemEnum name, string systemType, string value)
    {
        Name = $"{name.GetDescription()}";
        Systemtype = systemType;
        Content = value;
    }

    internal Item(GpsMetadataEnum name, string systemType, string value)
    {
        Name = $"{name.GetDescription()}";
        Systemtype = systemType;
        Content = value;
    }

    [XmlAttribute(AttributeName = "name")]
    public string? Name { get; set; }

    [XmlAttribute(AttributeName = "systemtype")]
    public string? Systemtype { get; set; }

    [XmlIgnore]
    public string? Content { get; set; }

    /// <summary>
    /// XmlSerializer uses this array as the element's text. On write it wraps Content in one CDATA
    /// section; on read it takes the value of the only node.
    /// </summary>
    [XmlText]
    public XmlNode[] CDataContent
    {
        get
        {
            // Create a dummy node to read the string into.  The reader
            // won't be able to read a CDATA section if we start reading at
            // the XmlCDataSection node type.
            var dummy = new XmlDocument();
            return [dummy.CreateCDataSection(Content)];
        }
        set
        {
            if (value == null)
            {
                Content = null;
                return;
            }

            // Several text nodes cannot map to one Content string, so reading fails rather than
            // keeping just one of them.
            if (value.Length != 1)
                throw new InvalidOperationException(
                    $"Invalid array length {value.Length}");

            Content = value[0].Value;
        }
    }

    [XmlAttribute(AttributeName = "sourceExtraction")]
    public string? SourceExtraction { get; set; }

    [XmlAttribute(AttributeName = "group")]
    public string? Group { get; set; }
}
