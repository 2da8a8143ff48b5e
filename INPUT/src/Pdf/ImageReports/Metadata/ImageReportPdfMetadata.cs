/*
 * Keeps a subset of each image report item's metadata, keyed by embedded file name, and stores it
 * in the PDF's Info dictionary as one JSON string. Items are registered with the keys worth
 * keeping, and ApplyToDocument then writes the whole map. The PdfDocument constructor or
 * LoadMetadata reads it back, replacing whatever map was held. If the JSON entry is missing, is
 * not a string or deserializes to null, loading falls back to an older layout with one Info entry
 * per camera and field.
 */
using System.Text.RegularExpressions;

using INPUT.Lib.NodeData;
using INPUT.Lib.Serialization;

using PdfSharp.Pdf;

namespace INPUT.Pdf.ImageReports.Metadata;

public class ImageReportPdfMetadata
{
    public const string Key = @"/ImageReportMetadata";

    public IReadOnlyDictionary<string, Lib.NodeData.Metadata> Metadata => MetadataMap;

    private Dictionary<string, Lib.NodeData.Metadata> MetadataMap { get; set; } = new();

    public ImageReportPdfMetadata()
    {
    }

    public ImageReportPdfMetadata(PdfDocument pdfDocument)
    {
        ArgumentNullException.ThrowIfNull(pdfDocument);
        LoadMetadata(pdfDocument);
    }

    public void RegisterReportItem(ImageReportItemBase reportItem, IEnumerable<string> keysOfInterest)
    {
        Lib.NodeData.Metadata interestingMetadata = new();
        foreach (string key in keysOfInterest)
        {
            // Keys the item lacks are skipped, so the stored Metadata can be empty.
            if (!reportItem.Metadata.ContainsKey(key))
            {
                continue;
            }
            interestingMetadata.Set(key, reportItem.Metadata.Get<object>(key));
        }
        // Add throws if two registered items share an embedded file name.
        MetadataMap.Add(reportItem.EmbeddedFileName, interestingMetadata);
    }

    public Lib.NodeData.Metadata? GetMetadataForEmbeddedFile(string embeddedFileName)
    {
        MetadataMap.TryGetValue(embeddedFileName, out Lib.NodeData.Metadata? m);
        return m;
    }

    public void ApplyToDocument(PdfDocument pdfDocument)
    {
        BasicJsonSerializer js = new();
        pdfDocument.Info.Elements.Add(Key, new PdfString(js.Serialize(MetadataMap)));
    }

    public void LoadMetadata(PdfDocument pdfDocument)
    {
        MetadataMap.Clear();

        if (!pdfDocument.Info.Elements.TryGetValue(Key, out PdfItem? item) || item is not PdfString s ||
            s.Value is not { } json)
        {
            MetadataMap = LoadV1Format(pdfDocument);
            return;
        }

        Dictionary<string, Lib.NodeData.Metadata>? deserializedMap = new BasicJsonSerializer().Deserialize<Dictionary<string, Lib.NodeData.Metadata>>(json);
        if (deserializedMap is null)
        {
            MetadataMap = LoadV1Format(pdfDocument);
            return;
        }

        MetadataMap = deserializedMap;
    }

    private Dictionary<string, Lib.NodeData.Metadata> LoadV1Format(PdfDocument pdfDocument)
    {
        // Group 1 is the text after "metadata_" up to the next underscore, and group 2 keeps its
        // leading underscore. So "metadata_cam1_Location" gives camera "cam1" and type
        // "_Location", while "metadata_cam1" gives an empty type.
        Regex v1Regex = new(@"metadata_([^_]+)(_(.*))?");

        return pdfDocument.Info.Elements.Aggregate(new Dictionary<string, Lib.NodeData.Metadata>(), (dict, element) =>
        {
            if (element.Value is not PdfString pdfstring ||
                pdfstring.Value is not { } val)
            {
                return dict;
            }

            Match match = v1Regex.Match(element.Key);

            if (!match.Success)
            {
                return dict;
            }

            string camera = match.Groups[1].Value;

            string type = match.Groups[2].Value;

            // TryAdd keeps an existing entry, so several fields of one camera collect into one
            // Metadata.
            dict.TryAdd(camera, new INPUT.Lib.NodeData.Metadata());

            // Any other suffix throws NotSupportedException, which aborts the whole load.
            string metadataKey = type switch
            {
                _ when type == string.Empty => "No File Name",
                _ when type == "_Location" => "Location",
                _ => throw new NotSupportedException(),
            };

            dict[camera].Set(metadataKey, val);

            return dict;
        });
    }
}
