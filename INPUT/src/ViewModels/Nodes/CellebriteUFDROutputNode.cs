/*
 * Defines an output node that fixes performance-first defaults, hides file, video and audio
 * settings, and hands execution to a UFDRExecutionProcessor. CreateData packs the node's output
 * properties into a CellebriteUfdrOutputNodeData, and GetProcessor casts the result of GetData to
 * that same type, so any other type there would make the cast throw. GetFfmpegOutputNode builds a
 * fresh FfmpegOutputNode from a property-by-property copy of this node made by
 * GetCurrentFFMpegOutputNode. It then overrides the transcode, pixel format and codec fields, and
 * falls back to this node's compression and preset when those arguments are null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Properties;
using INPUT.Services.Workflows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using FileStream = System.IO.FileStream;
using H264Preset = INPUT.Lib.NodeData.H264Preset;

namespace INPUT.ViewModels.Nodes
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CellebriteUFDROutputNode : StandardOutputNode, IHideFileSettings
    {
        
        public CellebriteUFDROutputNode(IDialogService dialogService, ILocalizer stringLocalizer,
                                        IOptionsMonitor<WorkflowOptions> settings, INodeExtensionService nodeExtensionService) :
                                    base(dialogService, stringLocalizer, settings, nodeExtensionService)
        {
            // Best performance is on and best quality off from construction; both flags are copied
            // into every FfmpegOutputNode built here, and IsBestPerformance also goes into the
            // data from CreateData.
            var node = this;
            node.IsStandardNode = true;
            node.IsBestPerformance = true;
            node.IsBestQuality = false;
        }

        public override string Name => "Cellebrite Reader";


        /// <summary>
        /// Always true, so the file settings are hidden for this node regardless of state.
        /// </summary>
        public bool HideFileSettings => true;

        /// <summary>
        /// Compression and preset are optional: passing compression 18 gives the returned node 18
        /// whatever this node holds, while passing null keeps this node's own Compression.
        /// </summary>
        private FfmpegOutputNode GetFfmpegOutputNode(TranscodeAudio transcodeAudio, 
                                                     TranscodeVideo transcodeVideo, PixelFormat pixelFormat, OutputCodec outputCodec, 
                                                    int? compression = null, H264Preset? h264Preset = null)
        {
            var ffmpegNode = GetCurrentFFMpegOutputNode();
            ffmpegNode.TranscodeVideo = transcodeVideo;
            ffmpegNode.TranscodeAudio = transcodeAudio;
            ffmpegNode.PixelFormat = pixelFormat;
            ffmpegNode.OutputCodec = outputCodec; 
            // GetCurrentFFMpegOutputNode has already copied Compression and H264Preset, so the
            // null fallback only re-assigns the same values.
            ffmpegNode.Compression = compression ?? this.Compression;
            ffmpegNode.H264Preset = h264Preset ?? this.H264Preset;
            return ffmpegNode;
        }   
        

        /// <summary>
        /// Each call returns a new, unshared node, so changes made to it do not flow back to this
        /// node.
        /// </summary>
        private FfmpegOutputNode GetCurrentFFMpegOutputNode()
        {
            // Only the dialog service, localizer and settings are passed on; the node extension
            // service given to this node's constructor is not.
            var node = new FfmpegOutputNode(_DialogService, _StringLocalizer, _Settings);
            node.Compression = Compression;
            node.CopyToFilePath = CopyToFilePath;
            node.DesiredLocation = DesiredLocation;
            node.FrameRate = FrameRate;
            node.GopInterval = GopInterval;
            node.H264ForceEvenSize = H264ForceEvenSize;
            node.H264Preset = H264Preset;
            node.IgnoreDeltaFrames = IgnoreDeltaFrames;
            node.InputFrameRate = InputFrameRate;
            // A new list holding the same INode objects, so adding or removing inputs on the copy
            // leaves this node's Inputs list unchanged.
            node.Inputs = new List<INode>(Inputs);
            node.IsBestPerformance = IsBestPerformance;
            node.IsBestQuality = IsBestQuality;
            node.IsConnectedToInput = IsConnectedToInput;
            node.IsLiteVersionNode = IsLiteVersionNode;
            node.IsStandardNode = IsStandardNode;
            node.OutputCodec = OutputCodec;
            node.OutputPath = OutputPath;
            node.PixelFormat = PixelFormat;
            node.SendOutputToFileListPane = SendOutputToFileListPane;
            node.TranscodeAudio = TranscodeAudio;
            node.TranscodeVideo = TranscodeVideo;
            node.SetMaxMuxCacheSize = SetMaxMuxCacheSize;
            return node;
        }

        /// <summary>
        /// The temp file manager, service provider and logger are resolved from Lib.Locator at each
        /// call rather than held by the node.
        /// </summary>
        public override ExecutionProcessor GetProcessor(IEnumerable<ExecutionGraph> graphs)
        {
            return new UFDRExecutionProcessor(
                (CellebriteUfdrOutputNodeData)GetData(), graphs,
                Lib.Locator.GetRequiredService<ITempFileManager>(),
                Lib.Locator.GetRequiredService<IServiceProvider>(),
                Lib.Locator.GetRequiredService<ILogger<UFDRExecutionProcessor>>());
        }

        public override bool HasVideoSettings()
        {
            // False here also reaches the data, since CreateData passes HasVideoSettings() into
            // CellebriteUfdrOutputNodeData.
            return false;
        }

        public override bool HasAudioSettings()
        {
            return false;
        }

        /// <summary>
        /// The arguments are positional, so their order must match the CellebriteUfdrOutputNodeData
        /// constructor exactly.
        /// </summary>
        protected override INodeData CreateData()
        {
            var node = this;
            return new CellebriteUfdrOutputNodeData(node, 
                node.TranscodeVideo, this.OutputPath, Name, this.OutputCodec,
                this.Compression, this.PixelFormat, this.InputFrameRate, this.FrameRate, this.GopInterval, this.TranscodeAudio, HasVideoSettings(),
                IgnoreDeltaFrames, this.H264Preset, IsBestPerformance, CopyToFilePath, H264ForceEvenSize,
                SendOutputToFileListPane, SetMaxMuxCacheSize);
        }
    }
}
