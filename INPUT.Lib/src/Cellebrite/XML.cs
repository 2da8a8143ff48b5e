/*
 * Plain serialization shapes for the remaining report elements, all in the report's 2.0 namespace.
 * List properties marked with XmlElement are emitted as repeated child elements directly inside
 * the parent, with no wrapper, and start empty so callers can append to them. String members left
 * null are omitted from the output.
 */
using System.Xml.Serialization;

namespace INPUT.Lib.Cellebrite;

/// <summary>
/// Holds the timestamps that the File constructor appends, one or three per file.
/// </summary>
[XmlRoot(ElementName = "accessInfo", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class AccessInfo
{
    [XmlElement(ElementName = "timestamp", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public List<Timestamp> Timestamps { get; set; } = [];
}

/// <summary>
/// Case details written as a list of field elements, each carrying its value as element text.
/// </summary>
[XmlRoot(ElementName = "caseInformation", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class CaseInformation
{
    [XmlElement(ElementName = "field", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public List<Field> Field { get; set; } = [];
}

/// <summary>
/// These strings have no initializer, so they stay null until set and are omitted from the output
/// while null.
/// </summary>
[XmlRoot(ElementName = "enrichmentData", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class EnrichmentData
{
    [XmlElement(ElementName = "fieldValue", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public string FieldValue { get; set; }

    [XmlAttribute(AttributeName = "fieldName")]
    public string FieldName { get; set; }

    [XmlAttribute(AttributeName = "enrichementType")]
    public string EnrichementType { get; set; }
}

/// <summary>
/// One enrichment entry identified by id, with any number of enrichmentData children.
/// </summary>
[XmlRoot(ElementName = "enrichmentItem", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class EnrichmentItem
{
    [XmlElement(ElementName = "enrichmentData", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public List<EnrichmentData> EnrichmentData { get; set; } = [];

    [XmlAttribute(AttributeName = "id")]
    public string? Id { get; set; }
}

[XmlRoot(ElementName = "enrichments", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class Enrichments
{
    [XmlElement(ElementName = "enrichmentItem", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public List<EnrichmentItem> EnrichmentItem { get; set; } = [];
}

[XmlRoot(ElementName = "extraInfos", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class ExtraInfos
{
    [XmlElement(ElementName = "extraInfo", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public List<ExtraInfo> ExtraInfo { get; set; } = [];
}

[XmlRoot(ElementName = "field", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class Field
{
    [XmlAttribute(AttributeName = "name")]
    public string? Name { get; set; }

    [XmlAttribute(AttributeName = "isSystem")]
    public string? IsSystem { get; set; }

    [XmlAttribute(AttributeName = "isRequired")]
    public string? IsRequired { get; set; }

    [XmlAttribute(AttributeName = "fieldType")]
    public string? FieldType { get; set; }

    [XmlAttribute(AttributeName = "multipleLines")]
    public string? MultipleLines { get; set; }

    [XmlText]
    public string? Text { get; set; }
}

/// <summary>
/// Only one image fits under images, since Images.Image is not a list.
/// </summary>
[XmlRoot(ElementName = "image", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class Image
{
    [XmlAttribute(AttributeName = "key")]
    public string? Key { get; set; }

    [XmlAttribute(AttributeName = "path")]
    public string? Path { get; set; }

    [XmlAttribute(AttributeName = "type")]
    public string? Type { get; set; }
}

[XmlRoot(ElementName = "images", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class Images
{
    [XmlElement(ElementName = "image", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public Image Image { get; set; }
}

/// <summary>
/// targetid is a single child element, while name is an attribute of jumptargets itself.
/// </summary>
[XmlRoot(ElementName = "jumptargets", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class Jumptargets
{
    [XmlElement(ElementName = "targetid", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public Targetid Targetid { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }
}

/// <summary>
/// Id, table name and offset are all strings, so no numeric parsing happens on read.
/// </summary>
[XmlRoot(ElementName = "nodeInfo", Namespace = "http://pa.cellebrite.com/report/2.0")]
public class NodeInfo
{
    [XmlAttribute(AttributeName = "id")]
    public string? Id { get; set; }

    [XmlAttribute(AttributeName = "tableName")]
    public string? TableName { get; set; }

    [XmlAttribute(AttributeName = "offset")]
    public string? Offset { get; set; }
}
