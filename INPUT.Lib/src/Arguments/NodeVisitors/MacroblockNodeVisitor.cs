/*
 * Turns macroblock output nodes into ffmpeg options. Each node yields an overwrite argument, an
 * input frame rate when one is set, and a single output argument. That output carries the codec,
 * compression, preset, pixel format, frame rate, GOP and audio settings read from the node. For
 * macroblock output nodes, options are computed against the original execution graph given to the
 * constructor. Other nodes use the graph being visited.
 */
using System;
using System.Collections.Generic;
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.MacroblockNodeData;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Arguments.NodeVisitors
{
    internal class MacroblockNodeVisitor : FfmpegNodeVisitor
    {
        /// <summary>
        /// This graph replaces the visited graph whenever a macroblock output node is processed.
        /// </summary>
        private readonly ExecutionGraph _OriginalGraph;

        public MacroblockNodeVisitor(ExecutionGraph originalGraph, IServiceProvider serviceProvider) : base(serviceProvider)
        {
            _OriginalGraph = originalGraph;
        }

        protected override void RegisterNodeHandlers(TypedJumpTable<INodeData, Graph<INodeData>, IEnumerable<IOption>> nodeHandlers)
        {
            nodeHandlers.Set<MacroblockOutputNodeData>(Handle);
        }

        protected override IEnumerable<IOption> GetOptions(INodeData node, Graph<INodeData> graph)
        {
            if (node is MacroblockOutputNodeData)
            {
                // The base call then receives the original graph, so output path lookups for this
                // node resolve against it rather than the visited graph.
                graph = _OriginalGraph;
            }

            return base.GetOptions(node, graph);
        }

        private IEnumerable<IOption> Handle(MacroblockOutputNodeData node, Graph<INodeData> graph)
        {
            yield return new OverwriteOutputArgument();

            var outputArgument = new OutputArgument(GetOutputPath(node, graph));

            string? pixelFormat;

            // A null value means no output format is forced.
            var outputCodec = node.OutputCodec.GetValue();
            if (outputCodec is not null)
            {
                outputArgument.ModifierArguments.Add(new ForceOutputCodecArgument(outputCodec));
            }

            // Compression maps to a different argument per codec: H264CompressionArgument for H264
            // and WmvCompressionArgument for Wmv2. For every other codec, Compression is ignored.
            if (node.TranscodeVideo == TranscodeVideo.H264)
            {
                if (node.Compression is not null)
                {
                    outputArgument.ModifierArguments.Add(new H264CompressionArgument(node.Compression.Value));
                }

                // The preset's ToString text is passed on as the preset string. A null preset adds
                // nothing.
                var videoPreset = node.H264Preset?.ToString();
                if (videoPreset is not null)
                {
                    outputArgument.ModifierArguments.Add(new H264PresetArgument(videoPreset));
                }
            }
            else if (node.TranscodeVideo == TranscodeVideo.Wmv2)
            {
                if (node.Compression is not null)
                {
                    outputArgument.ModifierArguments.Add(new WmvCompressionArgument(node.Compression.Value));
                }
            }

            // RemoveVideo adds only the remove-video argument and no codec. Any other choice
            // becomes a video codec argument when its GetValue is not null, and a null
            // TranscodeVideo adds none.
            if (node.TranscodeVideo == TranscodeVideo.RemoveVideo)
            {
                outputArgument.ModifierArguments.Add(new RemoveVideoArgument());
            }
            else
            {
                var videoCodec = node.TranscodeVideo?.GetValue();
                if (videoCodec is not null)
                {
                    outputArgument.ModifierArguments.Add(new VideoCodecArgument(videoCodec));
                }
            }

            pixelFormat = node.PixelFormat.GetValue();
            if (pixelFormat is not null)
            {
                outputArgument.ModifierArguments.Add(new OutputPixelFormatArgument(pixelFormat));
            }

            // The input frame rate is yielded as its own option, not as an output modifier. A
            // whitespace-only string counts as unset, and the same rule applies to FrameRate
            // below.
            if (!string.IsNullOrWhiteSpace(node.InputFrameRate))
            {
                yield return new InputFrameRateArgument(node.InputFrameRate);
            }

            if (!string.IsNullOrWhiteSpace(node.FrameRate))
            {
                outputArgument.ModifierArguments.Add(new OutputFrameRateArgument(node.FrameRate));
            }

            // GOP size
            if (node.TranscodeVideo != TranscodeVideo.Uncompressed && node.TranscodeVideo != TranscodeVideo.Mjpeg)
            {
                if (node.GopInterval is not null)
                {
                    outputArgument.ModifierArguments.Add(new GopIntervalArgument(node.GopInterval.Value));
                }
            }

            // Audio
            if (node.TranscodeAudio == TranscodeAudio.RemoveAudio)
            {
                outputArgument.ModifierArguments.Add(new RemoveAudioArgument());
            }
            else
            {
                var audioCodec = node.TranscodeAudio?.GetValue();
                if (audioCodec is not null)
                {
                    outputArgument.ModifierArguments.Add(new AudioCodecArgument(audioCodec));
                }
            }

            // AAC additionally gets the strict-experimental argument and an audio quality argument
            // of 2, after the codec argument.
            if (node.TranscodeAudio == TranscodeAudio.Aac)
            {
                outputArgument.ModifierArguments.Add(new AACAudioCodecStrictExperimentalArgument());
                outputArgument.ModifierArguments.Add(new AACAudioCodecAudioQualityArgument(2));
            }

            // The output argument comes last, and its modifiers keep the order they were added in
            // above.
            yield return outputArgument;
        }
    }
}
