using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

[XmlRoot(ElementName = "extractionInfo", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class ExtractionInfo
{
    [XmlAttribute(AttributeName = "id")]
    public string? Id { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string? Name { get; set; }

    [XmlAttribute(AttributeName = "isCustomName")]
    public string? IsCustomName { get; set; }

    [XmlAttribute(AttributeName = "type")]
    public string? Type { get; set; }

    [XmlAttribute(AttributeName = "deviceName")]
    public string? DeviceName { get; set; }

    [XmlAttribute(AttributeName = "fullName")]
    public string? FullName { get; set; }

    [XmlAttribute(AttributeName = "index")]
    public string? Index { get; set; }

    [XmlAttribute(AttributeName = "isPartialData")]
    public string? IsPartialData { get; set; }
}

[XmlRoot(ElementName = "extraInfo", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class ExtraInfo;
