/*
 * Gathers the general settings a node view shows, such as codec choice, frame rate, date and time
 * offset, file path, time-zone alert and a detected-format label, from an input node and its
 * metadata. The constructor reads everything once, so every property except OffsetString and
 * FileDateTime is fixed after construction. It runs in a fixed order: shared node values, then
 * type tests for which sections appear, then metadata parsing, then path and date fields chosen by
 * node type, and last the format label from GetDetectedFormat.
 */
using System;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Properties;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Utilities;
using ILocalizer = INPUT.Properties.ILocalizer;
using LocalizationKey = INPUT.Properties.LocalizationKey;

namespace INPUT.ViewModels.Nodes.MetadataProviders;

public class GeneralNodeSettingsProvider
{
    private readonly DateTime? _OriginalDateTime;
    private readonly ILocalizer _StringLocalizer;
    private readonly ITimeZoneProvider _TimeZoneProvider;


    public bool HasFormatDateTime { get; }

    public bool HasFrameRate { get; }

    public bool HasContentWarning { get; }

    public bool HasPlaybackSettings { get; }

    public ForceInputCodec ForceInputCodec { get; }

    public double? InputFrameRate { get; }

    public string FilePath { get; }

    public bool ShowTimeZoneAlert { get; }

    public string OffsetString { get; set; }

    public DateTime? FileDateTime { get; set; }

    public DateTime? OriginalDateTime
    {
        get { return _OriginalDateTime; }
    }

    public string DetectedFormat { get; }

    public GeneralNodeSettingsProvider(BaseInputNode value, ITimeZoneProvider timeZoneProvider, ILocalizer stringLocalizer)
    {
        // Both services are required because the constructor itself uses the time-zone provider's
        // current zone and the localizer, while the node may be null.
        _TimeZoneProvider = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));

        // Extract common properties
        ForceInputCodec = value?.ForceInputCodec ?? ForceInputCodec.Auto;
        InputFrameRate = value?.InputFrameRate;

        // Setup
        HasFrameRate = value is not MarkerInputNode;
        // Playback settings are hidden for PDF file nodes and for any node implementing
        // IPdfAttachment.
        HasPlaybackSettings = value is (not PdfFileInputNode and not IPdfAttachment);

        var metadata = value?.NodeMetadata;

        // Parse metadata-driven fields
        if (metadata != null)
        {
            // The offset is resolved against the current time zone, and a missing offset is shown
            // as a zero span rather than as no value.
            var offset = metadata.GetDateTimeOffset(_TimeZoneProvider.Current);
            OffsetString = (offset ?? TimeSpan.Zero).ToDayHourMonthSecondsMillisecondsString();
            FileDateTime = metadata.GetFileDateTime(_TimeZoneProvider.Current);
            HasContentWarning = metadata is not null && metadata.GetNodeHasContentWarning();
        }
        else
        {
            // Without metadata, HasContentWarning keeps its default of false.
            OffsetString = null;
            FileDateTime = null;
        }

        // Determine the file path shown for the node
        var filePath = value is MarkerInputNode markerNode
            ? markerNode.OriginalFilePath
            : value is IPdfAttachment
                ? typeof(IPdfAttachment).GetLocalizedDisplayName(_StringLocalizer)
                : value is BaseFileInputNode baseFileNode
                    ? baseFileNode.MetadataLoadStatus == MetadataLoadStatus.Success
                        ? baseFileNode.OriginalFilePath
                        : baseFileNode.FilePath
                    : null;

        // Set HasFormatDateTime, FilePath, ShowTimeZoneAlert and OriginalDateTime per node type
        switch (value)
        {
            // BaseFileInputNode is tested before StreamInputNode, so a node matching both takes
            // this branch. Only this branch sets FilePath, so stream nodes leave it null.
            case BaseFileInputNode fileInputBase:
                HasFormatDateTime = fileInputBase.HasFormatDateTime;
                FilePath = filePath;
                ShowTimeZoneAlert = fileInputBase.IsUtcDateTime;
                // The original date and time is read from the node metadata in the provider's
                // current zone, so the result can depend on the zone active at construction.
                _OriginalDateTime = fileInputBase.NodeMetadata.GetOriginalDateTime(timeZoneProvider.Current);
                break;

            case StreamInputNode streamNode:
                HasFormatDateTime = streamNode.HasFormatDateTime;
                // For streams, the time-zone alert follows the UTC flag of the parent file node.
                ShowTimeZoneAlert = streamNode.FileNode.IsUtcDateTime;
                _OriginalDateTime = streamNode.OriginalDateTime;
                break;

            default:
                HasFormatDateTime = false;
                FilePath = null;
                ShowTimeZoneAlert = false;
                // No original date time for other nodes
                _OriginalDateTime = null;
                break;
        }

        DetectedFormat = GetDetectedFormat(value, _StringLocalizer);
    }

    /// <summary>
    /// Only FileInputNode nodes produce a label; every other node type, and null, yields null.
    /// </summary>
    private static string GetDetectedFormat(BaseInputNode currentNode, ILocalizer stringLocalizer)
    {
        switch (currentNode)
        {
            case FileInputNode fileNode:
                // Files in ACE format take the format name from the file info, and other files
                // take the description of the auto-detected codec. Either source may be null,
                // which leaves the codec name empty.
                var codecName = fileNode.IsAceFormatFile
                    ? fileNode.FileInfo?.DetectedFormat
                    : fileNode.AutoDetectedCodec?.GetDescription();

                // The suffix is added when a codec is forced, so the forced label appears only
                // for nodes with an explicit codec. For example, an auto-detected codec
                // described as H264 on a node forced to H264 reads "H264 (Forced)".
                return (currentNode.ForceInputCodec != ForceInputCodec.Auto)
                    ? $"{codecName} ({stringLocalizer.GetString(LocalizationKey.Forced)})"
                    : codecName;
            default:
                return null;
        }
    }
}
