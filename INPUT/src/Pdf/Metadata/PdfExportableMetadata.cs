/*
 * Bundles a node's data, three ffmpeg metadata views, a list of custom entries and optional EXIF
 * data into one object for a PDF report. Each primary-constructor argument is stored once in a
 * get-only property.
 */
using INPUT.Execution;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Views.Interrogate;

namespace INPUT.Pdf.Metadata
{
    /// <summary>
    /// Encapsulates all metadata types used in a PDF report as a single non-null collection.
    /// </summary>
    public class PdfExportableMetadata(
        INodeData nodeData, 
        FfmpegMetadataViewModel fileMetadata, 
        FfmpegMetadataViewModel generalMetadata, 
        FfmpegMetadataViewModel locationMetadata, 
        IReadOnlyList<MetadataEntry> customMetadata, 
        ExifData? exifData = null)
    {
        public INodeData NodeData { get; } = nodeData;
        public FfmpegMetadataViewModel FileMetadata { get; } = fileMetadata;
        public FfmpegMetadataViewModel GeneralMetadata { get; } = generalMetadata;
        public FfmpegMetadataViewModel LocationMetadata { get; } = locationMetadata;
        public IReadOnlyList<MetadataEntry> CustomMetadata { get; } = customMetadata;
        /// <summary>
        /// Null when no EXIF data is passed. This is the only argument with a default.
        /// </summary>
        public ExifData? ExifData { get; } = exifData;
    }
}
