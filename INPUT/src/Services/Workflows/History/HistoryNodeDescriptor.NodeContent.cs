/*
 * Turns the child records of a workflow history node into PDF elements for a history report.
 * CreateChildNodeElements walks the node's child records once, asks each record for its image and
 * dimensions, and picks by record type and node type whether to emit nothing, a rectangle, a text
 * group, a map element, a grid of key/value text or a photo. The subclip and marker helpers format
 * frame ranges and stream numbers into lazily yielded text elements. CreateFileInformation yields
 * a file's path, SHA-256 and MD5 hashes and, for FFmpeg outputs, the video and audio transcoding
 * choices. The child-node cursor is reset when the walk ends, so each later walk starts from the
 * first record.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Converters;
using INPUT.Extensions;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Pdf;
using INPUT.Utilities;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.Options;
using MimeKit;
using MimeKit.Text;
using NodaTime;
using OpenCvSharp;
using Polly.Retry;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Squid;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xceed.Wpf.Toolkit;
using Norderio;
using CsvHelper;
using HeyRed.Mime;
using INPUT.Lib;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Views.Mapping.ProjectMap;
using Org.BouncyCastle.Math;
using Polly;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ColorPicker;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Telerik.Windows.Documents.FormatProviders.Pdf;
using Telerik.Windows.Documents.FormatProviders.Spreadsheet.Utilities;
using Telerik.Windows.Documents.Model;
using Velopack.Json;

namespace INPUT.Services.Workflows.History;

public partial class HistoryNodeDescriptor
{
    /// <summary>
    /// Yields a single monospaced line holding the subclip's in and out frames and its stream
    /// number. For example, with CountFramesFromZero off, in index 0, out index 24 and stream index
    /// 0 print as frames 1 to 25 on stream 1.
    /// </summary>
    private IEnumerable<PdfTextElement> CreateSubclipNodeContent(SubclipInputNode subclip)
    {
        var subclipAtFrame = subclip.Subclip;
        // Frame indices are stored zero-based, so one is added only when the setting asks for
        // frame numbers counted from one.
        var frameNumberModifier = AppSettings.CurrentValue.CountFramesFromZero ? 0 : 1;

        // The first value after the empty separator is itself empty, so the result is the two
        // localized strings placed side by side with no separator between them.
        yield return new PdfTextElement(
            string.Join(
                string.Empty,
                string.Empty,
                Loc.GetString(
                    LocalizationKey.WorkflowHistory_Report_InputSubclip_Frames_Text,
                    subclipAtFrame.InFrame.Index + frameNumberModifier,
                    subclipAtFrame.OutFrame.Index + frameNumberModifier),
                Loc.GetString(
                    LocalizationKey.WorkflowHistory_Report_InputStream_Number_Text,
                    subclipAtFrame.StreamIndex + 1)),
            PdfFontStyle.Mono2);
    }

    /// <summary>
    /// Uses the same frame-range and stream text layout as the subclip helper, but applies it to a
    /// marker.
    /// </summary>
    private IEnumerable<PdfTextElement> CreateMarkerNodeContext(MarkerInputNode marker)
    {
        // A marker with both frames equal to FrameRef.Empty yields nothing, so the text group
        // built from it has no elements. Frames are shown only when at least one end is set.
        if (marker.InFrame != FrameRef.Empty || marker.OutFrame != FrameRef.Empty)
        {
            var frameNumberModifier = AppSettings.CurrentValue.CountFramesFromZero ? 0 : 1;
            
            yield return new PdfTextElement(
                string.Join(
                    string.Empty,
                    string.Empty,
                    Loc.GetString(
                        LocalizationKey.WorkflowHistory_Report_InputSubclip_Frames_Text,
                        marker.InFrame.Index + frameNumberModifier,
                        marker.OutFrame.Index + frameNumberModifier),
                    Loc.GetString(
                        LocalizationKey.WorkflowHistory_Report_InputStream_Number_Text,
                        marker.StreamIndex + 1)),
                PdfFontStyle.Mono2);
        }
    }

    /// <summary>
    /// Yields the path, then the SHA-256 and MD5 hashes, with each line followed by a newline
    /// element. The transcoding lines are added only when the output data is FFmpeg output data.
    /// </summary>
    private IEnumerable<PdfTextElement> CreateFileInformation(HistoryFileRef fileRef)
    {
        yield return new PdfTextElement(
            fileRef.FilePath,
            PdfFontStyle.Highlight1);
        
        yield return new PdfTextElement(Environment.NewLine);

        yield return new PdfTextElement(
            Loc.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, HashFormat.Sha256) +
            ": " +
            fileRef.FileHash,
            PdfFontStyle.Body2);
        
        yield return new PdfTextElement(Environment.NewLine);

        yield return new PdfTextElement(
            Loc.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, HashFormat.Md5) +
            ": " +
            fileRef.Md5FileHash,
            PdfFontStyle.Body2);
        
        yield return new PdfTextElement(Environment.NewLine);

        if (fileRef.OutputNodeData is FfmpegOutputNodeData output)
        {
            // A missing transcode setting or one set to Lossless is shown as the localized
            // "Lossless" text. Any other value is shown by its localized display name.
            var videoOutputNode = output.TranscodeVideo is { } video && video is not TranscodeVideo.Lossless
                ? video.GetLocalizedDisplayName(Loc)
                : Loc.GetString(LocalizationKey.WorkflowHistory_Report_Lossless);
            
            var audioOutputNode = output.TranscodeAudio is { } audio && audio is not TranscodeAudio.Lossless
                ? audio.GetLocalizedDisplayName(Loc)
                : Loc.GetString(LocalizationKey.WorkflowHistory_Report_Lossless);

            yield return new PdfTextElement(
                Loc.GetString(LocalizationKey.WorkflowHistory_Report_VideoTranscoding) +
                ": " +
                videoOutputNode,
                PdfFontStyle.Body2);
            
            yield return new PdfTextElement(Environment.NewLine);
            
            yield return new PdfTextElement(
                Loc.GetString(LocalizationKey.WorkflowHistory_Report_AudioTranscoding) +
                ": " +
                audioOutputNode,
                PdfFontStyle.Body2);
            
            yield return new PdfTextElement(Environment.NewLine);

            yield break;
        }

        yield break;
    }

    /// <summary>
    /// Lazily produces the PDF elements for every child record of data. A gap of 5 is placed
    /// between consecutive subclip or marker text groups, but not after the last entry.
    /// </summary>
    private IEnumerable<PdfElementBase> CreateChildNodeElements(HistoryNodeData data, HistoryReportImageViewModel viewModel)
    {
        var childNodeEnumerator = data.ChildNodes.GetEnumerator();

        try
        {
            // MoveToNextRecord returns null once the records are used up, and that null ends the
            // loop.
            while (childNodeEnumerator.MoveToNextRecord() is var childNodeRecord && childNodeRecord is not null)
            {
                const double imageScale = Constants.DefaultPdfImageScale;

                // Image and dimensions are fetched for every record before the type is checked, so
                // this runs even for canvas records that emit nothing.
                var (imageDimensions, image) = childNodeRecord.GetInformation(imageScale, viewModel);

                // The cases are tried from top to bottom and only the first match runs. Canvas and
                // border records are therefore handled before any check on the node type, and
                // subclip or marker nodes are handled before the map, file and interrogate record
                // types.
                switch (childNodeRecord, childNodeRecord.Node)
                {
                    case (IHistoryReportCanvasRecord, _):
                        break;
                    case (IHistoryReportBorderRecord, _):
                        yield return PdfElementFactory.CreateRect(imageDimensions);
                        break;
                    case (_, SubclipInputNode subclip):
                        yield return PdfElementFactory.CreateTextGroup(CreateSubclipNodeContent(subclip));
                        if (!data.ChildNodes.IsLastEntry)
                        {
                            yield return PdfElementFactory.CreateGap(5);
                        }
                        break;
                    case (_, MarkerInputNode marker):
                        yield return PdfElementFactory.CreateTextGroup(CreateMarkerNodeContext(marker));
                        if (!data.ChildNodes.IsLastEntry)
                        {
                            yield return PdfElementFactory.CreateGap(5);
                        }
                        break;
                    case (HistoryMapRecord map, _):
                        yield return map.CreateNodePdfElement(imageScale, viewModel);
                        break;
                    // Repeats the content of CreateFileInformation inline, but puts the hashes
                    // first and the path last. Lines for non-FFmpeg output become empty text
                    // elements, and their newline elements are still emitted.
                    case (HistoryFileRef fileRef, _):
                    {
                        var settings = AppSettings.CurrentValue;
                        // When fixed dimensions are off, the dimensions are rebuilt from the
                        // image's own size, limited by Constants.MaximumWidth. A missing image
                        // gives a width and height of 0.
                        if (!settings.UseFixedFileRefPhotoDimensions)
                        {
                            imageDimensions = IImageDimensions.CreateRectFromHeight(image?.Width ?? 0, image?.Height ?? 0, Constants.MaximumWidth);
                        }
                        else if (settings.ShowFileRefPhoto && image is not null)
                        {
                            // Resizes the shared image in place to the fixed dimensions. This is
                            // done only when the photo is shown and an image exists.
                            image.Mutate(x => x.Resize(imageDimensions.Width, imageDimensions.Height));
                        }

                        yield return PdfElementFactory.CreateTextGroup(
                            [
                                new PdfTextElement(string.Concat(
                                        Loc.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, HashFormat.Sha256),
                                        ": ",
                                        fileRef.FileHash),
                                    PdfFontStyle.Body2),
                                new PdfTextElement(Environment.NewLine),
                                new PdfTextElement(string.Concat(
                                        Loc.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, HashFormat.Md5),
                                        ": ",
                                        fileRef.Md5FileHash),
                                    PdfFontStyle.Body2),
                                new PdfTextElement(Environment.NewLine),
                                fileRef.OutputNodeData switch
                                {
                                    FfmpegOutputNodeData output => new PdfTextElement(string.Concat(
                                            Loc.GetString(LocalizationKey.WorkflowHistory_Report_VideoTranscoding),
                                            ": ",
                                            output.TranscodeVideo is { } video && video is not TranscodeVideo.Lossless
                                                ? video.GetLocalizedDisplayName(Loc)
                                                : Loc.GetString(LocalizationKey.WorkflowHistory_Report_Lossless)),
                                        PdfFontStyle.Body2),
                                    _ => new PdfTextElement(string.Empty),
                                },
                                new PdfTextElement(Environment.NewLine),
                                fileRef.OutputNodeData switch
                                {
                                    FfmpegOutputNodeData output => new PdfTextElement(string.Concat(
                                            Loc.GetString(LocalizationKey.WorkflowHistory_Report_AudioTranscoding),
                                            ": ",
                                            output.TranscodeAudio is { } audio && audio is not TranscodeAudio.Lossless
                                                ? audio.GetLocalizedDisplayName(Loc)
                                                : Loc.GetString(LocalizationKey.WorkflowHistory_Report_Lossless)),
                                        PdfFontStyle.Body2),
                                    _ => new PdfTextElement(string.Empty),
                                },
                                new PdfTextElement(Environment.NewLine),
                                new PdfTextElement(fileRef.FilePath, PdfFontStyle.Highlight1),
                            ]);
                        break;
                    }
                    case (HistoryInterrogatePairRecord interrogate, _):
                        // Each interrogation result becomes a "key=value" string. Split groups
                        // these strings using NumberOfColumnsPerPage, and each group becomes a
                        // horizontal container that wraps one vertical stack of its strings. The
                        // outer container is offset by the bordered-photo margin.
                        yield return new PdfContainer
                        {
                            Elements =
                            [
                                ..interrogate.Results.Select(i => $"{i.Key}={i.Value}")
                                    .Split(OntologyExportMixins.NumberOfColumnsPerPage)
                                    .Select(m => new PdfContainer
                                    {
                                        StackOrientation = StackOrientation.Horizontal,
                                        Elements =
                                        [
                                            new PdfContainer
                                            {
                                                Elements = [.. m],
                                                StackOrientation = StackOrientation.Vertical,
                                            },
                                        ],
                                    }),
                            ],
                            Offset = PdfMargin.BorderedPhotoContainer,
                        };
                        break;
                    default:
                        // Any record not matched above is drawn as a photo using the dimensions
                        // and scale computed earlier, even when the image is null.
                        yield return PdfElementFactory.CreatePhoto(imageDimensions, imageScale, image);
                        break;
                }
            }
        }
        finally
        {
            // Finally also runs when the consumer stops enumerating early and disposes the
            // iterator. The cursor on data.ChildNodes is rewound in every case, so a later call
            // does not start midway.
            data.ChildNodes.Reset();
        }
    }
}
