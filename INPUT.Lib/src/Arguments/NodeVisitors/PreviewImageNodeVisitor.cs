/*
 * Builds ffmpeg arguments for preview images. Input nodes that have a stored preview image read
 * from that file instead of their normal inputs. On Windows, an audio-spectrum node reads from a
 * bundled bitmap, resized to the node's size and cached in the preview directory. Both the node
 * visitor and its complex filter visitor drop every node that GetAllPreviousItems returns for an
 * audio-spectrum node. This leaves the spectrum node as the start of its chain. The filter visitor
 * gives input and spectrum nodes one video stream descriptor at index 0 and no filters, and other
 * nodes keep the base behavior.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using CommunityToolkit.HighPerformance;
using Size = Norderio.Ffmpeg.Models.Size;
using INPUT.Lib.Models;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Arguments.NodeVisitors
{
    public class PreviewImageNodeVisitor : FfmpegNodeVisitorBase<PreviewImageComplexFilterVisitor>
    {
        public PreviewImageNodeVisitor(DirectoryInfo previewImagesDir, IServiceProvider serviceProvider) : base(serviceProvider)
        {
            // A null directory fails at construction rather than later, when AudioBitmap builds
            // its path.
            _PreviewImagesDir = previewImagesDir ?? throw new ArgumentNullException(nameof(previewImagesDir));
        }

        private DirectoryInfo _PreviewImagesDir;
        private DirectoryInfo PreviewImagesDir => _PreviewImagesDir;

        protected override IEnumerable<INodeData> GetNodes(Graph<INodeData> graph)
        {
            // The list is built once, so the lazy Where below does not walk the graph again for
            // each node.
            var ignoredNodes = graph.GetAllItems().OfType<AudioSpectrumNodeData>().SelectMany(x => graph.GetAllPreviousItems(x)).ToList();

            var result = base.GetNodes(graph)
                .Where(x => !ignoredNodes.Contains(x));

            return result;
        }

        protected override IEnumerable<IOption> GetOptions(INodeData node, Graph<INodeData> graph)
        {
            // On other platforms, an audio-spectrum node falls through to the checks below.
            if (node is AudioSpectrumNodeData audioSpectrumNode && RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return AudioBitmap(PreviewImagesDir, audioSpectrumNode);
            }

            // Copy the preview image
            if (node is IInputNodeData inputNode && inputNode.PreviewImage is { } previewPath)
            {
                // A node with a preview image path yields only that file as input, and its base
                // options are not produced.
                return [new InputFileArgument(previewPath)];
            }

            return base.GetOptions(node, graph);
        }

        /// <summary>
        /// The attribute matches the IsOSPlatform check at the call site, because the
        /// System.Drawing types used here are Windows-only.
        /// </summary>
        [System.Runtime.Versioning.SupportedOSPlatform("Windows")]
        private static IEnumerable<IOption> AudioBitmap(DirectoryInfo previewImagesDir, AudioSpectrumNodeData audioSpectrumNode)
        {
            var (width, height) = audioSpectrumNode.Size;
            // The size is part of the name so each size is cached separately. For example, a 640
            // by 360 node uses AudioSpectrumPreview640x360.bmp in the preview directory.
            var imageFilePath = Path.Combine(previewImagesDir.FullName, $"{nameof(Properties.Images.AudioSpectrumPreview)}{width}x{height}.bmp");
            // An existing file is reused as is. The image is only decoded, resized and saved when
            // no file for that size exists yet.
            if (!File.Exists(imageFilePath))
            {
                using var spectrogramStream = Properties.Images.AudioSpectrumPreview.AsMemory().AsStream();
                using var spectrogramImage = System.Drawing.Image.FromStream(spectrogramStream);
                // The Bitmap(Image, int, int) constructor scales the bundled image to exactly the
                // node's width and height.
                using var resizedImage = new System.Drawing.Bitmap(spectrogramImage, width, height);
                resizedImage.Save(imageFilePath);
            }

            return [new InputFileArgument(imageFilePath)];
        }

    }

    public sealed class PreviewImageComplexFilterVisitor : ComplexFilterNodeVisitor
    {
        public PreviewImageComplexFilterVisitor(ILoggerFactory loggerFactory) : base(loggerFactory)
        {
        }

        /// <summary>
        /// This matches the node visitor's filter, so the filter graph and the option list skip the
        /// same nodes.
        /// </summary>
        protected override IEnumerable<INodeData> GetNodes(Graph<INodeData> graph)
        {
            var ignoredNodes = graph.GetAllItems().OfType<AudioSpectrumNodeData>().SelectMany(x => graph.GetAllPreviousItems(x)).ToList();

            var result = base.GetNodes(graph)
                .Where(x => !ignoredNodes.Contains(x));

            return result;
        }

        /// <summary>
        /// Input and spectrum nodes are fed by a single image file, so each exposes one video
        /// stream descriptor at index 0.
        /// </summary>
        protected override IEnumerable<FileLabelContainer> GetInputLabels(INodeData node)
        {
            if (node is IInputNodeData)
            {
                return [new(new StreamDescriptor(0, StreamTypes.Video))];
            }
            else if (node is AudioSpectrumNodeData)
            {
                return [new(new StreamDescriptor(0, StreamTypes.Video))];
            }

            return base.GetInputLabels(node);
        }

        /// <summary>
        /// Input and spectrum nodes add no filter arguments here. Every other node gets the base
        /// filters.
        /// </summary>
        protected override IEnumerable<Arguments.ComplexFilterArguments.IComplexFilterArgument> GetFilterArguments(INodeData node, Variables variables)
        {
            IEnumerable<Arguments.ComplexFilterArguments.IComplexFilterArgument> result;
            if (node is IInputNodeData)
            {
                result = [];
            }
            else if (node is AudioSpectrumNodeData)
            {
                result = [];
            }
            else
            {
                result = base.GetFilterArguments(node, variables);
            }

            return result;
        }
    }
}
