/*
 * Builds one file entry of the report XML from a UFDRData record, in a shape that XmlSerializer
 * writes under the report's 2.0 namespace. The internal constructor sets identity, size and path,
 * then adds timestamps to AccessInfo. It then appends metadata sections through the CreateItem
 * helpers: an EXIF-grouped GPS section only when coordinates exist, and always a "File" section
 * with the local path, hashes and a file type tag. The public parameterless constructor serves
 * deserialization and leaves everything at its defaults.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using CoordinateSharp;

using INPUT.Lib.Cellebrite.Enumerations;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Cellebrite;

[XmlRoot(ElementName = "file", Namespace = "http://pa.cellebrite.com/report/2.0")]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "Need to allow this to be INPUT inted by XmlSerializer, Don't ask why")]
public class File
{
    [XmlElement(ElementName = "accessInfo", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public AccessInfo AccessInfo { get; set; } = new();

    [XmlElement(ElementName = "metadata", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public List<Metadata>? Metadata { get; set; } = [];

    [XmlAttribute(AttributeName = "isrelated")]
    public string IsRelated { get; set; } = "False";


    public File()
    {
    }

    /// <summary>
    /// Each call gets a fresh random Id, so two File objects built from the same data never share
    /// an id. outputFileName must contain "Files", because the local path is the substring from its
    /// first ordinal occurrence. For example, "D:\out\Files\img\a.jpg" becomes "Files\img\a.jpg".
    /// Without it, IndexOf returns -1 and the range slice throws.
    /// </summary>
    internal File(UFDRData data, int sourceIndex, string fs, string outputFileName)
    {
        ArgumentNullException.ThrowIfNull(data);
        ArgumentNullException.ThrowIfNull(outputFileName);

        SourceIndex = sourceIndex;
        Id = Guid.NewGuid();
        Size = data.FileInfo.Length;

        Fs = fs;
        // Only the file name is kept, behind a leading slash; the directories of FileInfo are
        // dropped.
        Path = $"/{data.FileInfo.Name}";

        // Add Timestamp For Creation-, modified and Access Time
        AccessInfo.Timestamps.Add(new(data.FileCreationTime, TimestampType.AccessTime));

        // Creation and modify timestamps are added only when the media time is known; otherwise
        // the entry carries just the single timestamp added above.
        if (data.MediaFileTime.HasValue)
        {
            // If there is a media file, we only want to use the time from the media file
            AccessInfo.Timestamps.Add(new(data.MediaFileTime.Value, TimestampType.CreationTime));
            AccessInfo.Timestamps.Add(new(data.MediaFileTime.Value, TimestampType.ModifyTime));
        }

        // Create Metadata
        var dc = data.GpsData?.Coordinates;

        // The GPS section is skipped when GpsData or its Coordinates is null. The reference items
        // come from the Position of each coordinate part, and the values from GetLatitudeDMS and
        // GetLongitudeDMS.
        if (dc != null)
        {
            Metadata!.Add(new("MetaData")
            {
                Items =
                [
                    CreateItem(GpsMetadataEnum.GPSLatitudeRef, dc.Latitude.Position),
                    CreateItem(GpsMetadataEnum.GPSLatitude, dc.GetLatitudeDMS()),
                    CreateItem(GpsMetadataEnum.GPSLongitudeRef, dc.Longitude.Position),
                    CreateItem(GpsMetadataEnum.GPSLongitude, dc.GetLongitudeDMS()),
                ],
            });
        }

        // The property initialiser has already set Metadata to an empty list before this body
        // runs, so the null-forgiving access holds here. The SHA-256 text is lowercased, while the
        // MD5 text is used as the extension returns it.
        Metadata!.Add(new("File")
        {
            Items =
            [
                CreateItem(FileItemEnum.LocalPath, outputFileName[outputFileName.IndexOf("Files", StringComparison.Ordinal)..]),
                CreateItem(FileItemEnum.Sha256, data.FileInfo.ComputeSha256Hash().ToLowerInvariant()),
                CreateItem(FileItemEnum.Md5, data.FileInfo.ComputeMD5Hash()),
                CreateItem(FileItemEnum.Tags, $"{data.FileType}"),
            ],
        });
    }

    [XmlElement(ElementName = "sourcemodels", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public Sourcemodels? Sourcemodels { get; set; }

    [XmlElement(ElementName = "jumptargets", Namespace = "http://pa.cellebrite.com/report/2.0")]
    public Jumptargets? Jumptargets { get; set; }

    [XmlAttribute(AttributeName = "fs")]
    public string? Fs { get; set; }

    [XmlAttribute(AttributeName = "fsid")]
    public string? Fsid { get; set; }

    [XmlAttribute(AttributeName = "path")]
    public string? Path { get; set; }

    [XmlAttribute(AttributeName = "size")]
    public long Size { get; set; }

    [XmlAttribute(AttributeName = "id")]
    public Guid Id { get; set; }

    [XmlAttribute(AttributeName = "extractionId")]
    public string? ExtractionId { get; set; }

    [XmlAttribute(AttributeName = "deleted")]
    public string? Deleted { get; set; }

    [XmlAttribute(AttributeName = "embedded")]
    public string? Embedded { get; set; }

    [XmlAttribute(AttributeName = "source_index")]
    public int SourceIndex { get; set; }

    /// <summary>
    /// Turns any value into a string item via ToString. This GPS overload also sets the EXIF group,
    /// which the FileItemEnum overload leaves unset.
    /// </summary>
    internal static Item CreateItem(GpsMetadataEnum name, object value, string type = "System.String")
    {
        return new(name, type, value.ToString()!) { Group = "EXIF" };
    }

    internal static Item CreateItem(FileItemEnum name, object value, string type = "System.String")
    {
        return new(name, type, value.ToString()!);
    }
}
