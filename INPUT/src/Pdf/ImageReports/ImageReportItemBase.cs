/*
 * Defines the abstract base for a report item, which carries metadata plus embedded-file and
 * image-data accessors. It also defines an extension that builds a caption from chosen metadata
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Lib.NodeData;

namespace INPUT.Pdf.ImageReports;

public abstract class ImageReportItemBase
{
    public INPUT.Lib.NodeData.Metadata Metadata { get; }

    public abstract string EmbeddedFileName { get; }

    public abstract Task<string> GetEmbeddedItemPathAsync();

    public abstract Task<ReadOnlyMemory<byte>> GetImageDataAsync();

    protected ImageReportItemBase(INPUT.Lib.NodeData.Metadata metadata)
    {
        Metadata = metadata;
    }
}

public static class ImageReportItemBaseMixins
{
    public static string GetCaption(this ImageReportItemBase imageReportItem, IEnumerable<string> metadataKeys)
    {
        // There is one line per key, joined with CRLF, and a null or missing value becomes an
        // empty line. Keys A=5 and B missing give "5\r\n".
        return imageReportItem is null
            ? string.Empty
            : string.Join("\r\n",
                metadataKeys.Select(key => imageReportItem.Metadata.Get<object>(key)?.ToString() ?? string.Empty));
    }
}
