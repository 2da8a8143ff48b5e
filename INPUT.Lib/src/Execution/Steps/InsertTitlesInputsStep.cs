/*
 * Replaces each video title node in the execution graph with generated title clips spliced into
 * concatenation nodes. ExecuteImpl collects title nodes from the ancestors of every leaf,
 * deduplicated by reference. For each one it builds a filter input per preceding node whose
 * streams mirror that node's streams: video gets a solid-colour frame of the same size with a
 * one-entry subtitle overlay, and audio gets a null audio input. The clip is then placed into a
 * preceding single concat, into a following concat beside its matching input, or into a new
 * two-item concat per input, and the title node is removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Models;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Models;

namespace INPUT.Lib.Execution.Steps;

public class InsertTitlesInputsStep(ExecutionGraph graph, ITimeZoneProvider timeZoneProvider)
    : ExecutionStep
{
    private ExecutionGraph Graph { get; } = graph ?? throw new ArgumentNullException(nameof(graph));
    private ITimeZoneProvider TimeZoneProvider { get; } = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));

    protected override Task ExecuteImpl(ExecutionContext context)
    {
        // The list is materialised with ToList before the loop because the body adds, replaces and
        // removes graph nodes. DistinctBy with the reference comparer gives a title node reached
        // from several leaves only one pass.
        foreach (var titleConfig in Graph.GetLeafItems()
            .SelectMany(x => Graph.GetAllPreviousItems(x, true)
                .Reverse())
            .DistinctBy(x => x, ReferenceEqualityComparer.Instance)
            .OfType<VideoTitleNodeData>()
            .ToList())
        {
            // This runs once per title node, so the context value is reset to DateTime.MinValue
            // each time a title is handled.
            context.SetData("OutputFileDates", DateTime.MinValue);

            var previousNodes = Graph.GetPreviousItems(titleConfig).ToList();

            // First case: exactly one predecessor, and it is a concat. The clip is built from the
            // first file or stream input upstream of that concat and becomes a new entry at the
            // start or end of the concat's own file list, instead of being paired with each input.
            if (previousNodes is [{ } firstPreviousNode] &&
                firstPreviousNode is ConcatenateNodeData precedingConcat)
            {
                // First throws if no file or stream input lies upstream of the concat.
                var fileListNode = Graph.GetAllPreviousItems(precedingConcat)
                    .First(x => x is FileInputNodeData or  StreamInputNodeData);

                var titleNode = TitleInputNodeData(fileListNode, titleConfig);
                Graph.Add(titleNode);

                Graph.Connect(titleNode, precedingConcat);
                var newFileList = (titleConfig.IsPlacedBefore
                    ? new[] { titleNode }.Concat(precedingConcat.FileList)
                    : precedingConcat.FileList.Concat(new[] { titleNode })).ToList();
                // The concat is rebuilt rather than edited, keeping its Source and output types,
                // and Replace swaps the rebuilt node into the graph.
                var rebuiltConcat = new ConcatenateNodeData(precedingConcat.Source, precedingConcat.OutputTypes, newFileList);
                Graph.Replace(precedingConcat, rebuiltConcat);
                Graph.Remove(titleConfig, true);

                continue;
            }

            // One clip is built per predecessor and connected into the title node, so the graph
            // still reaches it until the title node is removed. Each pair records which input its
            // clip was built from.
            var pairs = previousNodes.Select(x =>
            {
                var titleNode = TitleInputNodeData(x, titleConfig);
                Graph.Add(titleNode);
                Graph.Connect(titleNode, titleConfig);
                return (x, titleNode);
            }).ToList();

            // When a concat follows the title node it takes the clips directly: InsertTitle places
            // each clip next to the file-list entry it was built from.
            if ((titleConfig.IsPlacedBefore
                    ? Graph.GetNextItems(titleConfig).OfType<ConcatenateNodeData>()
                    : Graph.GetNextItems(titleConfig).OfType<ConcatenateNodeData>()).FirstOrDefault() is { } followingConcat)
            {
                var newConcatFiles = InsertTitle(followingConcat.FileList, titleConfig.IsPlacedBefore, pairs).ToList();
                var rebuiltFollowingConcat = new ConcatenateNodeData(followingConcat.Source, followingConcat.OutputTypes, newConcatFiles);
                Graph.Replace(followingConcat, rebuiltFollowingConcat);
                Graph.Remove(titleConfig, true);
                continue;
            }

            // With no concat on either side, each input gets its own new two-item concat, clip
            // first when IsPlacedBefore. That concat is fed by the input and the clip and is wired
            // to every successor of the title node, so it takes the title node's place.
            pairs.ForEach(pair =>
            {
                var (nodeData, titleNode) = pair;

                var concatNode = new ConcatenateNodeData(new object(), NodeDataTypes.SameAsSource,
                    titleConfig.IsPlacedBefore ? [titleNode, nodeData] : [nodeData, titleNode]);

                Graph.Add(concatNode);
                Graph.Connect(nodeData, concatNode);
                Graph.Connect(titleNode, concatNode);

                Graph.GetNextItems(titleConfig).ToList()
                    .ForEach(x => Graph.Connect(concatNode, x));
            });

            Graph.Remove(titleConfig, false);
        }

        return Task.CompletedTask;

        // The clip lasts for the title's Duration. Its streams come from GetInputsFromNodeData;
        // streams without stream info, or that are neither video nor audio, make TitleStream
        // return null and are dropped by OfType.
        INodeData TitleInputNodeData(INodeData nodeData, VideoTitleNodeData config) =>
            new FilterInputNodeData(new object(), NodeDataTypes.SameAsSource)
            {
                Duration = config.Duration,
                Streams = GetInputsFromNodeData(nodeData)
                    .Select(s => TitleStream(s, config, context))
                    .OfType<FilterSpecBase>()
                    .ToList()
            };
    }

    private FilterSpecBase? TitleStream(StreamInputNodeData streamNode, VideoTitleNodeData titleConfig, ExecutionContext context)
    {
        var stream = streamNode.Stream;

        if (stream == null)
            return null;

        // Video becomes a Background-coloured frame matching the source width, height and sample
        // aspect ratio, composited with the subtitle text, so the clip has the same geometry as
        // the stream it stands beside.
        return stream switch
        {
            var _ when stream.IsVideo => new CompositeFilter(
                new ColorVideoInput(stream.Width, stream.Height)
                {
                    Color = titleConfig.Background,
                    Sar = stream.SampleAspectRatio,
                },
                CreateSubtitle(streamNode, titleConfig, context)
            ),
            var _ when stream.IsAudio => new NullAudioInput(),
            _ => null
        };
    }

    private SubtitlesFilter CreateSubtitle(StreamInputNodeData streamNode, VideoTitleNodeData titleConfig, ExecutionContext context)
    {
        // The subtitle filter is given a fresh temp file, which is registered for cleanup on the
        // context so it is deleted after the run.
        var tempFileInfo = new FileInfo(Path.GetTempFileName());
        context.AddCleanup(tempFileInfo);

        // Placeholders are matched case-insensitively and only as whole words, so %StreamNameX is
        // left untouched. The group is upper-cased before the switch so any casing maps to one
        // branch. A null value, such as a missing file date, becomes an empty string, and dates
        // use the provider's current time zone.
        var text = Regex.Replace(titleConfig.Text, @"%(InputFileName|StreamName|FileDateTime)\b", m =>
        {
            var variable = m.Groups[1].Value.ToUpperInvariant();
            return variable switch
            {
                "STREAMNAME" => streamNode.NodeMetadata.GetDefaultDisplay(),
                "FILEDATETIME" => streamNode.NodeMetadata.GetFileDateTime(TimeZoneProvider.Current) switch
                {
                    {} x => x.ToNorderioLongDateTimeString(),
                    null => null
                },
                _ => streamNode.FileNodeData.NodeMetadata.GetDefaultDisplay()
            } ?? "";
        }, RegexOptions.IgnoreCase);

        return new SubtitlesFilter(tempFileInfo)
        {
            Color = titleConfig.Foreground,
            FontName = titleConfig.FontName,
            FontSize = titleConfig.FontSize,
            Position = titleConfig.Position,
            Size = new Size(streamNode.Stream.Width, streamNode.Stream.Height),
            Entries = new SubtitleEntry[]
            {
                new()
                {
                    Text = text,
                    Start = TimeSpan.Zero,
                    FadeIn = titleConfig is { FadeIn: true } ? titleConfig.Duration * (1d / 6) : TimeSpan.Zero,
                    FadeOut = titleConfig is { FadeOut: true } ? titleConfig.Duration * (1d / 6) : TimeSpan.Zero,
                    End = titleConfig switch
                    {
                        { FadeOut: true } => titleConfig.Duration,
                        _ => titleConfig.Duration * 2
                    }
                }
            }
        };
    }

    /// <summary>
    /// Resolves the streams a title clip must mirror. A file input with a FileInfo yields all its
    /// streams, a stream input yields itself, and a concat recurses into the first file or stream
    /// entry of its file list. Anything else, including a file input whose FileInfo is null, throws
    /// InvalidOperationException.
    /// </summary>
    internal static IEnumerable<StreamInputNodeData> GetInputsFromNodeData(INodeData nodeData) =>
        nodeData switch
        {
            FileInputNodeData { FileInfo: not null } fileInputNodeData => fileInputNodeData.Streams,
            StreamInputNodeData streamInputNodeData => [streamInputNodeData],
            ConcatenateNodeData concatenateNodeData
                when concatenateNodeData.FileList.FirstOrDefault(x => x is FileInputNodeData or StreamInputNodeData) is { } firstInput
                => GetInputsFromNodeData(firstInput),
            _ => throw new InvalidOperationException($"Cannot insert titles on a node of type {nodeData.GetType()}")
        };

    /// <summary>
    /// Lazily yields the inputs in order, emitting each mapped title just before or after the input
    /// it was built from; inputs [A, B] with titles {B to T} and before true give [A, T, B]. Inputs
    /// without a title pass through unchanged. Building the dictionary throws ArgumentException if
    /// two titles share one input.
    /// </summary>
    internal static IEnumerable<INodeData> InsertTitle(IEnumerable<INodeData> inputs, bool before, IEnumerable<(INodeData, INodeData)> titles)
    {
        var addedDict = new Dictionary<INodeData, INodeData>(titles.Select(x => new KeyValuePair<INodeData, INodeData>(x.Item1, x.Item2)));

        foreach (var node in inputs)
        {
            var titleNode = default(INodeData);

            if (!addedDict.TryGetValue(node, out titleNode))
            {
                yield return node;
                continue;
            }

            if (before)
                yield return titleNode;

            yield return node;

            if (!before)
                yield return titleNode;
        }
    }
}
