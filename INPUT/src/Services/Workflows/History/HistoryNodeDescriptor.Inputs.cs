/*
 * Builds the PDF elements that describe a history event's inputs. DescribeInputs indexes the
 * event's input files by path and passes each input set to DescribeNode. DescribeNode recurses
 * into file groups and expands image sequences into a list of matching files. Any other input
 * becomes one paragraph holding its label, its marker or subclip detail and, when its path
 * resolves, the file's path and hashes. Frame numbers follow the CountFramesFromZero setting.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json.Nodes;
using CommunityToolkit.Mvvm.DependencyInjection;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Pdf;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;

namespace INPUT.Services.Workflows.History;

public partial class HistoryNodeDescriptor {
    private IEnumerable<string> DescribePixelFormat(FfmpegOutputNodeData outputNodeData) {
        // Yields one localized line naming the output's pixel format.
        yield return Loc.GetString(LocalizationKey.WorkflowHistory_Report_PixelFormat_Text, outputNodeData.PixelFormat);
    }

    private PdfTextElement DescribeInput(INode node) {
        string name = node.GetDisplayName();

        // The first matching arm wins, so a node is labelled by the earliest type in this list
        // that it matches.
        LocalizationKey? key = node switch {
            FileGroupInputNode => LocalizationKey.WorkflowHistory_Report_InputGroup_Text,
            MarkerInputNode => LocalizationKey.WorkflowHistory_Report_InputMarker_Text,
            SubclipInputNode => LocalizationKey.WorkflowHistory_Report_InputSubclip_Text,
            StreamInputNode => LocalizationKey.WorkflowHistory_Report_InputStream_Text,
            FileInputNode => LocalizationKey.WorkflowHistory_Report_InputFile_Text,
            ImageSequenceInputNode => LocalizationKey.WorkflowHistory_Report_InputImageSequence_Text,
            _ => null
        };
        // Node types outside the list are shown by display name alone, with no type label.
        if (key is null) {
            return name;
        }

        return new PdfTextElement {
            Inlines = [
                $"{name}: ",
                new PdfTextRun(Loc.GetString(key.Value), PdfFontStyle.Body)
            ]
        };
    }

    private bool TryResolveInputFile(INode node, Dictionary<string, HistoryFileRef> inputs, [NotNullWhen(true)] out HistoryFileRef? input) {
        // A null path from any arm, or a node type without a path, becomes string.Empty, so
        // TryGetValue never gets a null key, which would throw.
        string originalFilePath = node switch {
            FileInputNode file => file.OriginalFilePath,
            StreamInputNode stream => stream.FileNode.OriginalFilePath,
            MarkerInputNode marker => marker.SourceFile.OriginalFilePath,
            ImageSequenceInputNode sequence => sequence.FilePath,
            _ => null
        } ?? string.Empty;
        return inputs.TryGetValue(originalFilePath, out input);
    }

    private IEnumerable<PdfElementBase> DescribeNode(INode node, Dictionary<string, HistoryFileRef> inputs) {
        // Groups and image sequences yield several elements each, so they skip the
        // single-paragraph layout below.
        switch (node) {
            case FileGroupInputNode fileGroup: {
                    return DescribeGroup(fileGroup, inputs);
                }
            case ImageSequenceInputNode imageSequence: {
                    return DescribeImageSequence(imageSequence, inputs);
                }
        }
        var block = new PdfParagraphElement {
            SpacingAfter = 4
        };
        block.Inlines.Add(DescribeInput(node));
        block.Inlines.AddRange(node switch {
            MarkerInputNode marker => DescribeMarker(marker),
            SubclipInputNode subclip => DescribeSubclip(subclip),
            _ => Array.Empty<PdfTextElement>()
        });
        // File details go on a new line, and only when the node's path matches an event input;
        // otherwise the paragraph holds just the label and any marker or subclip text.
        if (TryResolveInputFile(node, inputs, out var input)) {
            block.Inlines.Add(Environment.NewLine);
            block.Inlines.AddRange(DescribeFile(input));
        }
        return new[] { block };
    }

    private IEnumerable<PdfElementBase> DescribeImageSequence(ImageSequenceInputNode node, Dictionary<string, HistoryFileRef> inputs) {
        yield return DescribeInput(node);
        string filePattern = node.FilePath ?? "";
        // Every path passed on is taken from inputs.Keys, so the lookup in DescribeImage always
        // finds its entry.
        yield return new PdfListElement(
            FfmpegImageFilePatternExtractor.GetPathsMatchingPattern(filePattern, inputs.Keys)
                .Select(path => DescribeImage(path, inputs))
        );
    }

    private PdfParagraphElement DescribeImage(string path, Dictionary<string, HistoryFileRef> inputs) {
        // The indexer throws KeyNotFoundException on a missing path, so callers must pass only
        // keys of inputs.
        return new PdfParagraphElement(DescribeFile(inputs[path]));
    }

    private IEnumerable<PdfElementBase> DescribeGroup(FileGroupInputNode group, Dictionary<string, HistoryFileRef> inputs) {
        // Each member goes back through DescribeNode, so a nested group is flattened into the same
        // sequence.
        return group.Files().SelectMany(file => DescribeNode(file, inputs));
    }

    private IEnumerable<PdfTextElement> DescribeMarker(MarkerInputNode marker) {
        // A stored index of 0 is shown as frame 1 unless frames are counted from zero.
        int frame = marker.SourceFrame.Index;
        if (!AppSettings.CurrentValue.CountFramesFromZero) {
            frame++;
        }

        // The empty first item makes the text begin with ", ", so it reads as a continuation of
        // the input label. The stream number is always one-based: index 4 on stream 0 gives ",
        // <frame 5>, <stream 1>".
        yield return string.Join(
            ", ",
            string.Empty,
            $"{Loc.GetString(LocalizationKey.WorkflowHistory_Report_InputMarker_Frame_Text, frame)}",
            $"{Loc.GetString(LocalizationKey.WorkflowHistory_Report_InputStream_Number_Text, marker.SourceFrame.StreamIndex + 1)}");
    }

    /// <summary>
    /// Describes each input set of the event, with the input files of the event looked up by path.
    /// </summary>
    public List<PdfElementBase> DescribeInputs(HistoryReportImageViewModel viewModel) {
        // DistinctBy keeps the first entry for each path so ToDictionary cannot throw on a
        // duplicate key. A null event gives an empty dictionary, so no file details resolve.
        Dictionary<string, HistoryFileRef> inputs = (viewModel.Event?.Inputs ?? [])
            .DistinctBy(f => f.FilePath)
            .ToDictionary(f => f.FilePath);
        // Each element of InputSets is described in order and the results are flattened into one
        // list.
        return viewModel.InputSets.SelectMany(node => DescribeNode(node, inputs)).ToList();
    }

    /// <summary>
    /// The file's path, then its SHA-256 and MD5 hashes, one per line.
    /// </summary>
    public IEnumerable<PdfTextElement> DescribeFile(HistoryFileRef fileRef) {
        yield return new PdfTextElement(fileRef.FilePath, PdfFontStyle.Label);
        yield return new PdfTextElement(Environment.NewLine);
        yield return new PdfTextElement(Loc.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, "SHA-256") + ": " + fileRef.FileHash, PdfFontStyle.Body2);
        yield return new PdfTextElement(Environment.NewLine);
        yield return new PdfTextElement(Loc.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, "MD5") + ": " + fileRef.Md5FileHash, PdfFontStyle.Body2);
    }

    private IEnumerable<PdfTextElement> DescribeSubclip(SubclipInputNode subclip) {
        // A subclip node with no section adds no text after its label.
        if (subclip.Subclip is not { } section) {
            yield break;
        }

        // Frames are shown one-based unless the setting counts from zero, as for markers.
        int frameNumberModifier = AppSettings.CurrentValue.CountFramesFromZero ? 0 : 1;
        // Both ends get the same shift: zero-based frames 10 to 20 are shown as 11 to 21. The
        // empty first item again makes the text start with a separator.
        yield return string.Join(
            ", ",
            string.Empty,
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InputSubclip_Frames_Text, section.InFrame.Index + frameNumberModifier, section.OutFrame.Index + frameNumberModifier),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InputStream_Number_Text, section.StreamIndex + 1));
    }
}
