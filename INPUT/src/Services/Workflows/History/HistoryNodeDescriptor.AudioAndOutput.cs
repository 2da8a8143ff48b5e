/*
 * Produces localized text lines describing audio spectrum and output nodes for a workflow history
 * report. Each describer lazily yields strings, and the output describer chooses which smaller
 * describers to chain based on the node data's concrete type and codec.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Windows;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.Audio;
using INPUT.Lib.NodeData.MacroblockNodeData;
using INPUT.Lib.Settings;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services.Workflows.History;

public partial class HistoryNodeDescriptor
{
    private IEnumerable<string> DescribeAudioSpectrum(AudioSpectrumNode node, AudioSpectrumNodeData nodeData)
    {
        // If the visualization type has no localized display name, an empty string is formatted in
        // instead.
        yield return Loc.GetString(LocalizationKey.WorkflowHistory_Report_Audio_Visualization_Text,
            nodeData.Visualization.GetType().GetLocalizedDisplayName(Loc) ?? "");

        yield return Size(nodeData.Size);

        if (node.AsSingleImage)
            yield return Loc.GetString(LocalizationKey.WorkflowHistory_Report_Audio_SingleImage_Text);

        // This reads the node's visualization, not the node data's, and adds a line only when it
        // is an AudioSpectrumVisualization whose color mode has a localized name.
        if (node.Visualization is AudioSpectrumVisualization visualization
            && visualization.ColorMode.GetLocalizedDisplayName(Loc) is { } colorMode)
            yield return colorMode;
    }

    private IEnumerable<string> DescribeOutput(IOutputNode node, FfmpegOutputNodeData nodeData)
    {
        // Arms are tested in order, so MacroblockOutputNodeData with Mjpeg gets frame and
        // output-node lines rather than the general Mjpeg arm; codecs matched by no arm yield
        // nothing.
        return nodeData switch
        {
            StandardOutputNodeData { OutputCodec: OutputCodec.Png } => DescribeFrameOutput(nodeData, node),
            MacroblockOutputNodeData { OutputCodec: OutputCodec.Mjpeg } macroblock
                => DescribeFrameOutput(macroblock, node).Concat(DescribeOutputNode(node)),
            { OutputCodec: OutputCodec.Jpeg } => DescribeFrameOutput(nodeData, node),
            { OutputCodec: OutputCodec.H264 or OutputCodec.Mpeg2 or OutputCodec.Vp9 or OutputCodec.Av1 }
                => DescribeVideoCodec(nodeData).Concat(DescribeAudioTranscode(nodeData)),
            { OutputCodec: OutputCodec.Hevc or OutputCodec.Mjpeg or OutputCodec.ProRes }
                => DescribeVideoCodec(nodeData).Concat(DescribeEncoding(nodeData)).Concat(DescribeAudioTranscode(nodeData)),
            { OutputCodec: OutputCodec.Copy } => DescribeAudioTranscode(nodeData),
            { OutputCodec: OutputCodec.Gif } => DescribeGifOutput(nodeData),
            _ => Array.Empty<string>()
        };
    }

    private IEnumerable<string> DescribeAudioTranscode(FfmpegOutputNodeData outputNodeData)
    {
        // When TranscodeAudio is null, no line is added.
        if (outputNodeData.TranscodeAudio.HasValue)
            yield return Loc.GetString(LocalizationKey.WorkflowHistory_Report_TranscodeAudio_Text, outputNodeData.TranscodeAudio);
    }
}
