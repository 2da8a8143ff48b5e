/*
 * Turns one standard output node into ffmpeg jobs for each graph that ProcessNode yields.
 * Audio-only graphs of two nodes get one WAV job, and graphs fed only by markers or image files
 * get one BMP job. Graphs with an IConsumeAllInputs item, and any other graph, get an ordered list
 * of candidate encodings wrapped in a FallbackExecutionProcessor. Each job works on its own clone
 * of the graph with the standard node swapped for an ffmpeg output node. Execute later runs the
 * jobs in construction order, and ExecutionGraphs keeps every cloned graph for subclasses.
 */
using Norderio.Ffmpeg.Extensions;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.HighPerformance.Enumerables;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Execution.Processors
{
    public class StandardExecutionProcessor : ExecutionProcessor
    {
        /// <summary>
        /// The user's output settings; every ffmpeg node built here copies its fields from this
        /// node.
        /// </summary>
        protected readonly StandardOutputNodeData _NodeData;
        protected ITempFileManager TempFileManager { get; }
        /// <summary>
        /// Holds one graph per job or candidate, including fallback candidates that may never run.
        /// </summary>
        protected List<ExecutionGraph> ExecutionGraphs { get; } = new List<ExecutionGraph>();

        public StandardExecutionProcessor(
            IEnumerable<ExecutionGraph> graphs,
            StandardOutputNodeData node,
            ITempFileManager tempFileManager,
            IServiceProvider serviceProvider,
            ILogger<StandardExecutionProcessor> logger) : base(serviceProvider, logger)
        {
            TempFileManager = tempFileManager;
            _NodeData = node ?? throw new ArgumentNullException(nameof(node));
            var useThisTempFileManager = TempFileManager;
            // Fetched once, so every scratch-disk path built below goes into the same temp
            // directory.
            var currentTemp = useThisTempFileManager.GetTempDirectory();

            foreach (var data in ProcessNode(graphs))
            {
                
                // Graphs that contain an item consuming all inputs skip both special cases and
                // always go to the fallback list.
                if (!data.Graph.GetAllItems().OfType<IConsumeAllInputs>().Any())
                {
                    // All() is true on an empty sequence, so a two-node graph whose roots have no
                    // IHaveOutputType also takes the WAV path.
                    if (data.Graph.GetRootItems().OfType<IHaveOutputType>().All(x => x.OutputTypes == NodeDataTypes.Audio) && data.Graph.Count() == 2)
                    {
                        var newNode = GetFfmpegOutputNode(TranscodeAudio.Uncompressed, TranscodeVideo.RemoveVideo, PixelFormat.SameAsInput, OutputCodec.Wav);
                        // Forces the .wav extension on top of whatever the codec-based rename
                        // produced.
                        newNode.OutputPath = Path.ChangeExtension(newNode.OutputPath, ".wav");
                        if (OutputToScratchDisk)
                        {
                            newNode.OutputPath = PathHelper.GetGuidBasedTempPathFileName(newNode.OutputPath, Guid.NewGuid(), currentTemp);
                        }  
                        // The graph is cloned before Replace so the graph from ProcessNode is
                        // never changed and each job owns its copy.
                        var newGraph = data.Graph.Clone();
                        newGraph.Replace(node, newNode);
                        var processor = ServiceProvider.Create<FfmpegExecutionProcessor>(newGraph, data.Modifiers);
                        processor.AddSendOutputToFileListStepIfNeeded(newNode);
                        ExecutionProcessors.Add(processor);
                        ExecutionGraphs.Add(newGraph);
                        // Skips the fallback list, so this graph gets exactly one processor.
                        continue;
                    }
                    // Marker inputs count as images here; a graph whose roots are all markers
                    // therefore also produces a BMP.
                    if (data.Graph.GetRootItems().All(x => x is MarkerInputNodeData || x is BaseFileInputNodeData b && Path.GetExtension(b.FilePath).IsImageExtension() || x is StreamInputNodeData s && Path.GetExtension(s.FilePath).IsImageExtension()))
                    {
                        var newNode = GetFfmpegOutputNode(null, null, PixelFormat.SameAsInput, OutputCodec.Bmp);
                        newNode.OutputPath = Path.ChangeExtension(newNode.OutputPath, ".bmp");
                        if (OutputToScratchDisk)
                        {
                            newNode.OutputPath = PathHelper.GetGuidBasedTempPathFileName(newNode.OutputPath, Guid.NewGuid(), currentTemp);
                        }
                        var newGraph = data.Graph.Clone();
                        newGraph.Replace(node,newNode);

                        var processor = ServiceProvider.Create<FfmpegExecutionProcessor>(newGraph, data.Modifiers);
                        processor.AddSendOutputToFileListStepIfNeeded(newNode);
                        ExecutionProcessors.Add(processor);
                        ExecutionGraphs.Add(newGraph);
                        continue;
                    }
                }
                // Each candidate needs its own cloned graph, because Replace swaps the node in
                // place.
                var fallbackProcessors = new List<ExecutionProcessor>();
                foreach (var item in GetFfmpegOutputNodeDatas())
                {
                    var newGraph = data.Graph.Clone();
                    if (OutputToScratchDisk)
                    {
                        // A fresh Guid per candidate gives each attempt its own scratch path, so a
                        // failed attempt's file does not share a name with the next one.
                        item.OutputPath =
                            PathHelper.GetGuidBasedTempPathFileName(item.OutputPath, Guid.NewGuid(), currentTemp);
                    }

                    newGraph.Replace(node, item);
                    var processor = ServiceProvider.Create<FfmpegExecutionProcessor>(newGraph, data.Modifiers);
                    // Lets publish steps read which candidate node actually ran from the execution
                    // context.
                    processor.RegisterListener(new ContextOutputNodeSetter(item));
                    processor.AddSendOutputToFileListStepIfNeeded(item);
                    fallbackProcessors.Add(processor);
                    ExecutionGraphs.Add(newGraph);
                }
                ExecutionProcessors.Add(ServiceProvider.Create<FallbackExecutionProcessor>(fallbackProcessors));
            }
        }

        /// <summary>
        /// Its initializer runs before the constructor body, so the constructor can add to it even
        /// though it is declared later.
        /// </summary>
        protected List<ExecutionProcessor> ExecutionProcessors { get; } = new List<ExecutionProcessor>();

        /// <summary>
        /// Read from the constructor, so an override must not depend on fields that a subclass
        /// constructor sets.
        /// </summary>
        protected virtual bool OutputToScratchDisk => false;

        /// <summary>
        /// Runs the processors one after another and keeps going after a failure, so later jobs
        /// still run. The result is Success only if every job succeeded, which includes an empty
        /// list. Otherwise the errors from all jobs are gathered in order.
        /// </summary>
        public override async Task<ExecutionResult> Execute(ExecutionSettings settings, IProgress<int> progress)
        {
            bool isSuccess = true;
            var errors = new List<ExecutionError>();
            foreach (var processor in ExecutionProcessors)
            {
                var executionResult = await processor.Execute(settings, progress).ConfigureAwait(false);
                isSuccess &= executionResult.IsSuccess;
                errors.AddRange(executionResult.Errors);
            }

            return isSuccess ? ExecutionResult.Success : new ExecutionResult(errors);
        }

        public override bool WouldOverwriteExistingFile()
        {
            return ExecutionProcessors.Any(x => x.WouldOverwriteExistingFile());
        }
        
        /// <summary>
        /// Fills a null compression or H.264 preset from the user's node. An explicit 0 is not
        /// null, so it overrides the user's compression.
        /// </summary>
        private FfmpegOutputNodeData GetFfmpegOutputNode(TranscodeAudio? transcodeAudio, TranscodeVideo? transcodeVideo, PixelFormat pixelFormat, OutputCodec outputCodec,  int? compression = null, H264Preset? h264Preset = null, bool setMaxMuxCacheSize = false)
        {
            return GetCurrentFfmpegOutputNode(transcodeVideo, transcodeAudio, outputCodec, compression ?? _NodeData.Compression, h264Preset ?? _NodeData.H264Preset, pixelFormat, setMaxMuxCacheSize);
        }
        /// <summary>
        /// Makes the output extension match the codec description in lower case. The comparison is
        /// ordinal, so a path ending in an upper-case form of the right extension is still
        /// rewritten to lower case. An empty or whitespace path is passed through unchanged.
        /// </summary>
        protected virtual FfmpegOutputNodeData GetCurrentFfmpegOutputNode(TranscodeVideo? transcodeVideo, TranscodeAudio? transcodeAudio, OutputCodec outputCodec, int? nodeDataCompression, H264Preset? nodeDataH264Preset, PixelFormat pixelFormat, bool setMaxMuxCacheSize)
        {
            var newOutPutPath = _NodeData.OutputPath;
            if (!string.IsNullOrWhiteSpace(newOutPutPath))
            {
                var extension = $".{outputCodec.GetDescription()}".ToLowerInvariant();
                var ext = Path.GetExtension(newOutPutPath);
                if (!string.Equals(extension, ext, StringComparison.Ordinal))
                {
                    newOutPutPath = Path.ChangeExtension(newOutPutPath, outputCodec.GetDescription().ToLowerInvariant());
                }
            }
            return new FfmpegOutputNodeData(_NodeData,
                transcodeVideo,
                newOutPutPath,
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
                setMaxMuxCacheSize,
                _NodeData.MovFastStart);
        }

        /// <summary>
        /// Yields candidates lazily in priority order, and each call builds new node objects. The
        /// first is always a stream copy into MP4. Best-performance mode adds three AAC/H.264
        /// variants, four in all. Otherwise nine more follow, ten in all: copies into AVI and MKV,
        /// AAC audio into MP4, H.264 re-encodes, then uncompressed AVI.
        /// </summary>
        public IEnumerable<FfmpegOutputNodeData> GetFfmpegOutputNodeDatas()
        {
            yield return GetFfmpegOutputNode(TranscodeAudio.SameAsInput, TranscodeVideo.SameAsInput, PixelFormat.SameAsInput, OutputCodec.Mp4);
            if (_NodeData.IsBestPerformance)
            {
                yield return GetFfmpegOutputNode(TranscodeAudio.Aac, TranscodeVideo.SameAsInput, PixelFormat.SameAsInput, OutputCodec.Mp4);
                yield return GetFfmpegOutputNode(TranscodeAudio.Aac, TranscodeVideo.H264, PixelFormat.Yuv420P, OutputCodec.Mp4, 13, H264Preset.Medium);
                yield return GetFfmpegOutputNode(TranscodeAudio.Aac, TranscodeVideo.H264, PixelFormat.Yuv420P, OutputCodec.Mp4, 13, H264Preset.Medium, true);
            }
            else
            {
                yield return GetFfmpegOutputNode(TranscodeAudio.SameAsInput, TranscodeVideo.SameAsInput, PixelFormat.SameAsInput, OutputCodec.Avi, 0, H264Preset.Medium);
                yield return GetFfmpegOutputNode(TranscodeAudio.SameAsInput, TranscodeVideo.SameAsInput, PixelFormat.SameAsInput, OutputCodec.Mkv, 0, H264Preset.Medium);

                yield return GetFfmpegOutputNode(TranscodeAudio.Aac, TranscodeVideo.SameAsInput, PixelFormat.SameAsInput, OutputCodec.Mp4);
                yield return GetFfmpegOutputNode(TranscodeAudio.Aac, TranscodeVideo.SameAsInput, PixelFormat.SameAsInput, OutputCodec.Mp4, setMaxMuxCacheSize: true);

                yield return GetFfmpegOutputNode(TranscodeAudio.SameAsInput, TranscodeVideo.H264, PixelFormat.Yuv420P, OutputCodec.Mp4, 0, H264Preset.Medium);
                yield return GetFfmpegOutputNode(TranscodeAudio.Aac, TranscodeVideo.H264, PixelFormat.Yuv420P, OutputCodec.Mp4, 0, H264Preset.Medium);
                yield return GetFfmpegOutputNode(TranscodeAudio.Aac, TranscodeVideo.H264, PixelFormat.Yuv420P, OutputCodec.Mp4, 0, H264Preset.Medium, true);

                yield return GetFfmpegOutputNode(TranscodeAudio.Uncompressed, TranscodeVideo.Uncompressed, PixelFormat.Yuv420P, OutputCodec.Avi);
                yield return GetFfmpegOutputNode(TranscodeAudio.Uncompressed, TranscodeVideo.Uncompressed, PixelFormat.Yuv420P, OutputCodec.Avi, setMaxMuxCacheSize: true);
            }
        }
        
        /// <summary>
        /// Puts one candidate node into the execution context when its processor starts;
        /// StopExecuting clears nothing.
        /// </summary>
        private class ContextOutputNodeSetter : IListenExecutionStateChange
        {
            private readonly FfmpegOutputNodeData outputNode;

            public ContextOutputNodeSetter(FfmpegOutputNodeData node)
            {
                outputNode = node;
            }

            public void StartExecuting(ExecutionContext context)
            {
                context.SetData(PublishOutputStepBase.OutputNodeDataKey, outputNode);
            }

            public void StopExecuting(ExecutionContext context)
            {
                
            }
        }
    }
}
