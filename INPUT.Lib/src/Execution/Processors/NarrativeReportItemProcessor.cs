/*
 * Report processor that reuses StandardExecutionProcessor and only changes the kind of output node
 * it builds.
 */
using Microsoft.Extensions.Logging;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.Execution.Processors;

public class NarrativeReportItemProcessor : StandardExecutionProcessor
{
    public NarrativeReportItemProcessor(
        IEnumerable<ExecutionGraph> graphs,
        NarrativeReportOutputNodeData node,
        ITempFileManager tempFileManager,
        IServiceProvider serviceProvider,
        ILogger<NarrativeReportItemProcessor> logger) :
        base(graphs, node, tempFileManager, serviceProvider, logger)
    {
    }

    /// <summary>
    /// Rebuilds a NarrativeReportOutputNodeData from the per-call transcode, codec, compression,
    /// preset, pixel format and mux cache arguments, copying every other setting from _NodeData, so
    /// the output node keeps the narrative-report type rather than a plain ffmpeg output node.
    /// </summary>
    protected override FfmpegOutputNodeData GetCurrentFfmpegOutputNode(
        TranscodeVideo? transcodeVideo,
        TranscodeAudio? transcodeAudio,
        OutputCodec outputCodec,
        int? nodeDataCompression,
        H264Preset? nodeDataH264Preset,
        PixelFormat pixelFormat,
        bool setMaxMuxCacheSize)
    {
        return new NarrativeReportOutputNodeData(
            _NodeData,
                       transcodeVideo,
                       _NodeData.OutputPath,
                       _NodeData.Name,
                       outputCodec,
                       nodeDataCompression,
                       pixelFormat,
                       _NodeData.InputFrameRate,
                       _NodeData.FrameRate,
                       _NodeData.GopInterval,
                       transcodeAudio,
                       _NodeData.HasVideoSettings,
                       _NodeData.IgnoreDeltaFrames,
                       nodeDataH264Preset,
                       _NodeData.IsBestPerformance,
                       _NodeData.CopyToFilePath,
                       _NodeData.H264ForceEvenSize,
                       _NodeData.SendOutputToFileListPane,
                       setMaxMuxCacheSize);
    }
}
