/*
 * Root project element of the report. The parameterised constructor sets the id and name
 * attributes and keeps a data path in a private field that is not serialized; the parameterless
 * one serves XmlSerializer. Collection and container members start non-null, so they are written
 * at least as empty elements unless replaced with null. The nullable members are left out of the
 * output until something assigns them. XmlRoot takes its namespace from the Namespace constant,
 * while the members repeat the same URI as literals.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using INPUT.Lib.Cellebrite.Enumerations;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Cellebrite;

[XmlRoot(ElementName = "project", Namespace = Namespace)]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "Need to allow this to be INPUT inted by XmlSerializer, Don't ask why")]
public class Project
{
    /// <summary>
    /// Being private, this field is neither written nor restored by XmlSerializer, so it is null
    /// after deserialization.
    /// </summary>
    private readonly string _DataPath;
    /// <summary>
    /// This must stay a compile-time constant because the XmlRoot attribute above refers to it.
    /// </summary>
    public const string Namespace = "http://pa.cellebrite.com/report/2.0";

    public Project(string id, string name, string path)
    {
        Id = id;
        Name = name;
        _DataPath = path;
    }

    public Project()
    {
    }

    [XmlElement(ElementName = "metadata", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public List<Metadata> Metadata { get; set; } = [];

    [XmlElement(ElementName = "taggedFiles", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public TaggedFiles TaggedFiles { get; set; } = new TaggedFiles();

    [XmlElement(ElementName = "extraInfos", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public ExtraInfos ExtraInfos { get; set; } = new();

    [XmlElement(ElementName = "projectConfigurations", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public ProjectConfigurations ProjectConfigurations { get; set; } = new ProjectConfigurations();

    [XmlElement(ElementName = "enrichments", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public Enrichments Enrichments { get; set; } = new();

    [XmlElement(ElementName = "sourceExtractions", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public SourceExtractions? SourceExtractions { get; set; }

    [XmlElement(ElementName = "caseInformation", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public CaseInformation? CaseInformation { get; set; }

    [XmlElement(ElementName = "images", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public Images? Images { get; set; }

    [XmlElement(ElementName = "HashSetsInfo", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public string? HashSetsInfo { get; set; }

    [XmlElement(ElementName = "decodedData", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public string? DecodedData { get; set; }

    [XmlElement(ElementName = "carvedFiles", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public string? CarvedFiles { get; set; }

    [XmlElement(ElementName = "infectedFiles", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public string? InfectedFiles { get; set; }

    [XmlAttribute(AttributeName = "id")]
    public string? Id { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// This default is written on every serialized project unless it is overwritten; deserializing
    /// replaces it with the document's own attribute value.
    /// </summary>
    [XmlAttribute(AttributeName = "reportVersion")]
    public string ReportVersion { get; set; } = "5.6";

    [XmlAttribute(AttributeName = "licenseID")]
    public string? LicenseID { get; set; }

    /// <summary>
    /// Value-type attributes like this one and the two counts are always serialized, as false or 0
    /// when unset.
    /// </summary>
    [XmlAttribute(AttributeName = "containsGarbage")]
    public bool ContainsGarbage { get; set; }

    [XmlAttribute(AttributeName = "extractionType")]
    public string? ExtractionType { get; set; }

    [XmlAttribute(AttributeName = "NodeCount")]
    public int NodeCount { get; set; }

    [XmlAttribute(AttributeName = "ModelCount")]
    public int ModelCount { get; set; }

    /// <summary>
    /// Null by default, and a null attribute is not written.
    /// </summary>
    [XmlAttribute(AttributeName = "xmlns")]
    public string? Xmlns { get; set; }
}
