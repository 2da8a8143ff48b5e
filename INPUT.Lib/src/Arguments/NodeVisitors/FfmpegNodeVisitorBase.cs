/*
 * Turns an execution graph of node data into an ffmpeg argument container. Visit walks every node
 * reachable from the graph roots and asks a lazily built handler table, keyed by node type, for
 * that node's options. It also gathers any argument modifiers the nodes expose. Input modifier
 * options are then moved onto every input argument, and a filter visitor of type TFilterVisitor
 * builds the complex filter. That filter goes to the front of the options, followed by map
 * arguments for its remaining output labels. Most handlers are static iterators that build options
 * from node settings; the output handlers also use the file name helper to resolve the output
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Sources;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Execution;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.MacroblockNodeData;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Lib.Arguments.NodeVisitors;

/// <summary>
/// Derived classes choose the filter visitor type and can extend the handler table through
/// RegisterNodeHandlers.
/// </summary>
public abstract class FfmpegNodeVisitorBase<TFilterVisitor> : INodeVisitor<ArgumentsContainer>
    where TFilterVisitor : ComplexFilterNodeVisitor
{
    /// <summary>
    /// Guards the one-time construction of the handler table.
    /// </summary>
    private readonly Lock Lock = new();
    private readonly IProcessFileNameHelper ProcessFileNameHelper;
    private readonly IServiceProvider ServiceProvider;
    /// <summary>
    /// Handler table keyed by node data type; it stays null until NodeHandlers is first read.
    /// </summary>
    private TypedJumpTable<INodeData, Graph<INodeData>, IEnumerable<IOption>>? bra;
    /// <summary>
    /// Volatile, so a thread reading without the lock sees true only after every handler, derived
    /// registrations included, has been set.
    /// </summary>
    private volatile bool braFilled;

    protected FfmpegNodeVisitorBase(IServiceProvider serviceProvider)
    {
        ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        ProcessFileNameHelper = serviceProvider.GetRequiredService<IProcessFileNameHelper>();
    }

    /// <summary>
    /// Double-checked setup: once the filled flag is set, the fast path returns at once. Otherwise
    /// the lock is taken and the table is built. A caller that gets the lock after the builder
    /// finds bra non-null and returns it.
    /// </summary>
    private TypedJumpTable<INodeData, Graph<INodeData>, IEnumerable<IOption>> NodeHandlers
    {
        get
        {
            if (braFilled)
                return bra!;

            using var _ = Lock.EnterScope();

            if (bra is not null)
                return bra;

            // The table is published to the field before it is filled; the path without the lock
            // reads the filled flag, which is set only once the table is complete.
            bra = new();

            // Each Set call binds the Handle overload whose parameter matches the given node type.
            // The two output handlers are instance methods because they need the file name helper;
            // the rest are static.
            bra.Set<ConcatenateNodeData>(Handle);
            bra.Set<CanvasEditorNodeData>(Handle);
            bra.Set<ExtractFramesNodeData>(Handle);

            bra.Set<FfmpegOutputNodeData>(Handle);
            bra.Set<StandardOutputNodeData>(Handle);
            bra.Set<FileInputNodeData>(Handle);
            bra.Set<ImageSequenceInputNodeData>(Handle);
            bra.Set<MarkerInputNodeData>(Handle);
            bra.Set<RawArgumentsNodeData>(Handle);
            bra.Set<StreamInputNodeData>(Handle);
            bra.Set<SubclipInputNodeData>(Handle);
            bra.Set<SubclipStreamInputNodeData>(Handle);

            bra.Set<VisualizeMacroblockTypesNodeData>(Handle);
            bra.Set<VisualizeQuantizationParameterNodeData>(Handle);

            bra.Set<ConcatenateInputNodeData>(Handle);
            bra.Set<FilterInputNodeData>(Handle);
            bra.Set<AddSubtitleNodeData>(Handle);

            // Derived registrations run after the base ones and before the table is marked filled,
            // so every caller sees them.
            RegisterNodeHandlers(bra);

            braFilled = true;
            return bra;
        }
    }

    /// <summary>
    /// Hook for derived visitors to add handlers; the base adds nothing.
    /// </summary>
    protected virtual void RegisterNodeHandlers(TypedJumpTable<INodeData, Graph<INodeData>, IEnumerable<IOption>> nodeHandlers)
    {
    }

    /// <summary>
    /// Options are collected in the order GetNodes yields the nodes. The complex filter and its map
    /// arguments are inserted at the front only after all nodes have been handled.
    /// </summary>
    public virtual ArgumentsContainer Visit(Graph<INodeData> executionGraph, IDataProvider provider)
    {
        var options = new List<IOption>();
        var argumentModifiers = new List<IArgumentsModifier>();
        foreach (var node in GetNodes(executionGraph))
        {
            options.AddRange(GetOptions(node, executionGraph));
            // A node that does not implement the modifier interface, or returns null, adds no
            // modifiers.
            argumentModifiers.AddRange((node as IHaveArgumentsModifiers)?.GetArgumentsModifiers()
                ?? Array.Empty<IArgumentsModifier>());

            // An AppendImageOutputNameModifier is dropped when any input node is a marker input or
            // outputs images. The check runs after each node and removes at most one such modifier
            // from the accumulated list per pass.
            var first = argumentModifiers.OfType<AppendImageOutputNameModifier>()
                .FirstOrDefault();
            if (first is not null &&
                GetNodes(executionGraph).OfType<BaseInputNodeData>()
                    .Any(n => n is MarkerInputNodeData ||
                              n.OutputTypes.HasFlag(NodeDataTypes.Image)))
                argumentModifiers.Remove(first);
        }

        // Acts only on the node options, before the filter complex and map arguments are inserted.
        UpdateInputModifiers(options);

        BuildComplexFilterArgument(executionGraph, options, provider);

        return new(options, argumentModifiers, new FfmpegArgumentBuilder());
    }

    /// <summary>
    /// Moves each input modifier option off the top level and attaches it to every input argument.
    /// For example, with two inputs and one modifier, the modifier leaves the list and is added to
    /// both inputs; with no inputs it is simply removed. The loop walks a copy, so removing items
    /// does not disturb it.
    /// </summary>
    protected virtual void UpdateInputModifiers(IList<IOption> options)
    {
        var inputFileArguments = options.OfType<IFfmpegInputArgument>()
            .ToList();
        foreach (var option in options.ToList()
                    .Where(option => option is IFfmpegInputModifierArgument))
        {
            options.Remove(option);
            inputFileArguments.ForEach(x => x.ModifierArguments.Add(option));
        }
    }

    /// <summary>
    /// Starts from each root and follows its following items. Distinct keeps one copy of a node
    /// reached from several roots, in first-seen order.
    /// </summary>
    protected virtual IEnumerable<INodeData> GetNodes(Graph<INodeData> graph)
    {
        return graph.GetRootItems()
            .SelectMany(x => graph.GetAllNextItems(x, true))
            .Distinct();
    }

    /// <summary>
    /// The filter visitor is created per call through the service provider. It must visit the graph
    /// before the option-side filter updates run, because those updates receive the arguments it
    /// generated.
    /// </summary>
    protected virtual void BuildComplexFilterArgument(Graph<INodeData> executionGraph, List<IOption> options, 
        IDataProvider provider)
    {
        var visitor = DI.Create<TFilterVisitor>(ServiceProvider)!;
        // Position for the next item placed at the front. The filter complex goes at 0, and the
        // map arguments follow it, or start at 0 when no filter complex was produced.
        var insertFilterComplexIndex = 0;

        var filterComplexArgument = visitor.Visit(executionGraph, provider);
        // Options that modify the filter complex are applied to the visitor's arguments here;
        // Distinct stops one instance from updating twice.
        foreach (var ffmpegFilterComplexArgument in options.OfType<IModifyFilterComplex>()
                    .Distinct())
            ffmpegFilterComplexArgument.Update(visitor.GetArguments());

        if (filterComplexArgument is not null)
            options.Insert(insertFilterComplexIndex++, filterComplexArgument);

        var filterComplexOutputLabels = visitor.GetCurrentOutputLabels();
        // Labels are pruned only when the graph has exactly one output leaf and a non-zero output
        // type can be resolved. With two or more output leaves, no labels are pruned.
        if (executionGraph.GetLeafItems()
                .OfType<IOutputNodeData>()
                .Take(2).ToList() is [{ } outputNode] &&
            GetOutputType(executionGraph, outputNode) is { } outputType and not 0)
        {
            // Walks backwards so RemoveAt does not shift labels still to be checked. A label whose
            // stream types miss the output is removed from both the filter complex and the map
            // list; for example, an audio-only output drops video labels.
            for (var i = filterComplexOutputLabels.Count - 1; i >= 0; i--)
            {
                var label = filterComplexOutputLabels[i];
                if (FilterLabels(outputType, label))
                    continue;

                filterComplexArgument?.RemoveLabel(label);
                filterComplexOutputLabels.RemoveAt(i);
            }
        }

        // Each remaining label becomes a map argument placed right after the filter complex.
        options.InsertRange(insertFilterComplexIndex, filterComplexOutputLabels.Select(x => new MapLabelArgument(x)));
    }

    /// <summary>
    /// A null result from the table counts as no options.
    /// </summary>
    protected virtual IEnumerable<IOption> GetOptions(INodeData node, Graph<INodeData> graph)
    {
        return NodeHandlers.Process(node, graph) ?? Array.Empty<IOption>();
    }

    /// <summary>
    /// Starts at the output node and ORs in the output types of the current set of nodes. If the
    /// result is still zero, it steps back to all previous items and repeats. It stops at the first
    /// non-zero result, or returns the accumulated value once a step has no nodes left.
    /// </summary>
    private static NodeDataTypes GetOutputType(Graph<INodeData> graph, IOutputNodeData outputNode)
    {
        INodeData[] currentNodes = [outputNode];
        var outputTypes = NodeDataTypes.SameAsSource;
        while (true)
        {
            outputTypes = currentNodes.Aggregate(outputTypes,
                (c, x) => c | ((x as IHaveOutputType)?.OutputTypes ?? 0));
            if (outputTypes != 0)
                return outputTypes;

            if (currentNodes.Length == 0)
                return outputTypes;
            currentNodes = [..currentNodes.SelectMany(x => graph.GetPreviousItems(x, false))];
        }
    }

    /// <summary>
    /// Maps node data types to stream types: audio to audio, and video or image to video. Returns
    /// true, meaning keep the label, when the label carries at least one of those. For example, an
    /// Image output with a video label gives true.
    /// </summary>
    private static bool FilterLabels(NodeDataTypes outputTypes, IFfmpegFilterComplexLinkLabel label)
    {
        var outputStreamTypes = StreamTypes.Unknown;
        if (outputTypes.HasFlag(NodeDataTypes.Audio))
            outputStreamTypes |= StreamTypes.Audio;
        if (outputTypes.HasFlag(NodeDataTypes.Video) || outputTypes.HasFlag(NodeDataTypes.Image))
            outputStreamTypes |= StreamTypes.Video;

        return (label.StreamTypes & outputStreamTypes) != 0;
    }

    /// <summary>
    /// Builds a candidate path from every root except filter inputs and drops blank results. With
    /// no candidates the multiple-name form gets an empty base; with one, that candidate is used as
    /// is; with two or more, the multiple-name form gets "Multiple".
    /// </summary>
    public string GetOutputPath(OutputNodeData node, Graph<INodeData> graph)
    {
        var outputFilePaths = graph.GetRootItems()
            .Where(x => !(x is FilterInputNodeData))
            .Select(x => ProcessFileNameHelper.ProcessOutputFileName(x, node.OutputPath))
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .ToList();

        return outputFilePaths.Count switch
        {
            0 => ProcessFileNameHelper.ProcessMultipleOutputFileName(string.Empty, node.OutputPath),
            1 => outputFilePaths[0],
            _ => ProcessFileNameHelper.ProcessMultipleOutputFileName("Multiple", node.OutputPath)
        };
    }

    /// <summary>
    /// Fills the ordered input indexes once and leaves an existing non-empty list alone. Each
    /// FileList entry is looked up among the graph roots with ==. For example, roots [A, B, C] and
    /// FileList [C, A] give [2, 0].
    /// </summary>
    private static void Handle(OrderedConsumingNodeData node, Graph<INodeData> graph)
    {
        if (node.OrderedInputIndexes is { Count: > 0 })
            return;

        IReadOnlyList<INodeData> inputs = [..graph.GetRootItems()];

        node.OrderedInputIndexes = [..node.FileList.Select(x => inputs.IndexOf(y => x == y))];
    }

    private static IEnumerable<IOption> Handle(ConcatenateNodeData node, Graph<INodeData> graph)
    {
        // Beyond filling the input ordering, the only option this node adds is variable frame rate
        // sync.
        Handle((OrderedConsumingNodeData)node, graph);
        
        yield return new VideoSyncArgument(VideoSyncOption.Vfr);
    }

    private static IEnumerable<IOption> Handle(CanvasEditorNodeData node,
        Graph<INodeData> graph)
    {
        // Sizes are calculated and the input order is fixed first. With no input data, or an empty
        // ordering, nothing is emitted.
        node.EnsureCalculated();
        Handle((OrderedConsumingNodeData)node, graph);
        if (node is not { InputData: not null, OrderedInputIndexes: { Count: > 0 } orderedIndexes })
            yield break;

        // The callback rewires the canvas filters into a chain. Inputs are reordered by the
        // ordered indexes, the pad filter keeps only the first input and its first output, and
        // each overlay takes the previous output plus the next input. For example, pad inputs [a,
        // b, c] with indexes [2, 0, 1] become [c, a, b]: pad gets c, the first overlay gets the
        // pad output and a, and the second gets that overlay's output and b.
        yield return new ComplexFilterUpdateArgument(arguments =>
        {
            // Customize the complex filter inputs and outputs
            // such that we can add more or remove more stream 
            // to incorporate this node's behavior easier.

            if (arguments.OfType<ComplexFilterArgument<CanvasEditorNodeData.CePadFilter>>()
                    .SingleOrDefault() is not { Inputs: { Count: > 0 } } padFilter ||
                padFilter.Inputs.Count != orderedIndexes.Count)
                return;

            var padInputs = padFilter.Inputs.ToList();

            padInputs.ReplaceAll([..orderedIndexes.Select(i => padInputs[i])]);

            var currentInputIndex = 0;
            padFilter.Inputs.ReplaceAll([padInputs[currentInputIndex++]]);

            var currentOutput = padFilter.Outputs[0];
            padFilter.Outputs.ReplaceAll([currentOutput]);

            // Each overlay consumes one more input, so the chain relies on there being no more
            // overlays than remaining inputs.
            foreach (var overlayFilter in arguments.OfType<CanvasEditorNodeData.CeOverlayArgument>())
            {
                overlayFilter.Inputs.ReplaceAll([currentOutput, padInputs[currentInputIndex++]]);
                currentOutput = overlayFilter.Outputs[0];
            }
        });
    }

    /// <summary>
    /// Adds a frame limit only when a maximum is set; drop sync is always added.
    /// </summary>
    private static IEnumerable<IOption> Handle(ExtractFramesNodeData node, Graph<INodeData> graph)
    {
        if (node.MaximumFrames.HasValue)
            yield return new LimitVideoFramesArgument(node.MaximumFrames.Value);

        yield return new VideoSyncArgument(VideoSyncOption.Drop);
    }

    /// <summary>
    /// Builds one output argument and attaches codec, quality and stream settings to it as
    /// modifiers. Input frame rate, mov flags and sync choices are yielded as separate options
    /// before it, and the output argument comes last.
    /// </summary>
    private IEnumerable<IOption> HandleFfMpegOutputNode(FfmpegOutputNodeData node, Graph<INodeData> graph)
    {
        yield return new OverwriteOutputArgument();

        var outputPath = GetOutputPath(node, graph);
        // An extension from the codec description is appended only when the path is non-empty, has
        // no extension and the codec is known.
        if (!string.IsNullOrEmpty(outputPath) && string.IsNullOrEmpty(Path.GetExtension(outputPath)) && node.OutputCodec != OutputCodec.Unknown)
            outputPath += $".{node.OutputCodec.GetDescription()
                .ToLowerInvariant()}";

        var outputArgument = new OutputArgument(outputPath);

        var codec = node.OutputCodec.GetValue();
        if (codec is not null)
            outputArgument.ModifierArguments.Add(new ForceOutputCodecArgument(codec));

        // Quality settings per codec: H.264 takes an optional compression and preset, while WMV2
        // always gets a compression value that defaults to 0.
        switch (node.TranscodeVideo)
        {
            case TranscodeVideo.H264:
                if (node.Compression is { } c)
                    outputArgument.ModifierArguments.Add(new H264CompressionArgument(c));
                if (node.H264Preset?.GetValue() is { } preset)
                    outputArgument.ModifierArguments.Add(new H264PresetArgument(preset));

                break;
            case TranscodeVideo.Wmv2:
                outputArgument.ModifierArguments.Add(new WmvCompressionArgument(node.Compression ?? 0));
                break;
        }

        // Removing video comes first; otherwise a codec argument is added only when the transcode
        // setting maps to a codec value.
        switch (node.TranscodeVideo)
        {
            case TranscodeVideo.RemoveVideo:
                outputArgument.ModifierArguments.Add(new RemoveVideoArgument());
                break;
            case { } transcodeVideo when transcodeVideo.GetValue() is { } codecArgument:
                outputArgument.ModifierArguments.Add(new VideoCodecArgument(codecArgument));
                break;
        }

        if (node.PixelFormat.GetValue() is { } ffmpegPixelFormat)
            outputArgument.ModifierArguments.Add(new OutputPixelFormatArgument(ffmpegPixelFormat));

        if (!string.IsNullOrWhiteSpace(node.InputFrameRate))
            yield return new InputFrameRateArgument(node.InputFrameRate);

        if (!string.IsNullOrWhiteSpace(node.FrameRate))
            outputArgument.ModifierArguments.Add(new OutputFrameRateArgument(node.FrameRate));

        // The GOP interval is skipped for uncompressed and MJPEG output, and applies otherwise
        // only when set.
        switch (node.TranscodeVideo)
        {
            case not TranscodeVideo.Uncompressed and not TranscodeVideo.Mjpeg when node.GopInterval is { } gopInterval:
                outputArgument.ModifierArguments.Add(new GopIntervalArgument(gopInterval));
                break;
        }

        if (node.SetMaxMuxingQueueSize)
            outputArgument.ModifierArguments.Add(new MaxMuxingQueueArgument(99999));

        // Same pattern for audio: either removal, or a codec argument when one maps.
        switch (node.TranscodeAudio)
        {
            case TranscodeAudio.RemoveAudio:
                outputArgument.ModifierArguments.Add(new RemoveAudioArgument());
                break;
            case { } transcodeAudio when transcodeAudio.GetValue() is { } codecArgument:
                outputArgument.ModifierArguments.Add(new AudioCodecArgument(codecArgument));
                break;
        }

        // AAC also gets the strict experimental flag and an audio quality of 2.
        switch (node.TranscodeAudio)
        {
            case TranscodeAudio.Aac:
                outputArgument.ModifierArguments.Add(new AACAudioCodecStrictExperimentalArgument());
                outputArgument.ModifierArguments.Add(new AACAudioCodecAudioQualityArgument(2));
                break;
        }

        if (node.MovFastStart)
            yield return new MovFlagsArgument("faststart");

        // Drop sync applies to image outputs, or when delta frames are ignored with video
        // settings. Passthrough applies when no output frame rate is set. With an explicit frame
        // rate, no sync option is emitted.
        if (node is { HasVideoSettings: true, IgnoreDeltaFrames: true } ||
            node.OutputCodec.IsImageType())
            yield return new VideoSyncArgument(VideoSyncOption.Drop);
        else if (string.IsNullOrWhiteSpace(node.FrameRate))
            yield return new VideoSyncArgument(VideoSyncOption.Passthrough);        

        yield return outputArgument;
    }

    private IEnumerable<IOption> Handle(FfmpegOutputNodeData node, Graph<INodeData> graph)
    {
        return HandleFfMpegOutputNode(node, graph);
    }

    private IEnumerable<IOption> Handle(StandardOutputNodeData node, Graph<INodeData> graph)
    {
        return HandleFfMpegOutputNode(node, graph);
    }

    /// <summary>
    /// Emits an extra input only when the subtitle source is a stream input, restricted to that one
    /// stream.
    /// </summary>
    private static IEnumerable<IOption> Handle(AddSubtitleNodeData node, Graph<INodeData> graph)
    {
        if (node.SubtitleStreamNodeData is StreamInputNodeData subtitleData)
        {
            var inputArgument = new InputFileArgument(subtitleData.FilePath)
            {
                Streams = [subtitleData.Stream]
            };
            yield return inputArgument;
        }
    }

    /// <summary>
    /// Forces the concat demuxer with safe mode off. Streams come from the file input's metadata
    /// and are empty otherwise.
    /// </summary>
    private static IEnumerable<IOption> Handle(ConcatenateInputNodeData node, Graph<INodeData> graph)
    {
        var arg = new InputFileArgument(node.FilePath)
        {
            Streams = (node.Input is FileInputNodeData fileInputNodeData ? fileInputNodeData.Metadata?.Streams : [])
                ?? []
        };
        arg.ModifierArguments.Add(new ForceInputCodecArgument("concat"));
        arg.ModifierArguments.Add(new SafeDemuxerArgument(false));
        yield return arg;
    }

    /// <summary>
    /// A virtual input built from the node's streams, carrying the node's duration.
    /// </summary>
    private static IEnumerable<IOption> Handle(FilterInputNodeData node, Graph<INodeData> graph)
    {
        yield return new InputFilterArgument(new LibAVFilterInput(node.Streams))
        {
            Duration = node.Duration
        };
    }

    /// <summary>
    /// Yields one input argument per path from the file info, or a single argument for FilePath
    /// when that list is null.
    /// </summary>
    private static IEnumerable<IOption> Handle(FileInputNodeData node, Graph<INodeData> graph)
    {
        foreach (var path in node.FileInfo?.GetInputFilePaths() ??
                             [node.FilePath])
        {
            var arg = new InputFileArgument(path)
            {
                Streams = node.Metadata?.Streams ?? []
            };

            // A forced codec takes priority over the auto-detected one.
            if (node.ForceInputCodec.GetValue() is { } forceInputCodec)
                arg.ModifierArguments.Add(new ForceInputCodecArgument(forceInputCodec));
            else if (node.Metadata?.AutoDetectedCodec.GetValue() is { } autoDetectedCodec)
                arg.ModifierArguments.Add(new ForceInputCodecArgument(autoDetectedCodec));

            // In byte seek mode, the input frame rate comes from the first video stream, or 25
            // when there is none. An explicit input frame rate is then added as well, if set.
            if (node.Metadata?.SeekMode == SeekMode.Bytes)
                arg.ModifierArguments.Add(new InputFrameRateArgument(
                    node.Streams.FirstOrDefault(s => s.Stream.IsVideo)?.Stream.FramesPerSecond ?? 25.0));

            if (node.InputFrameRate.HasValue)
                arg.ModifierArguments.Add(new InputFrameRateArgument(node.InputFrameRate.Value));

            // Adds a skip only for a non-zero offset.
            if (node.Metadata?.SkipInitialBytes is { } skipInitialBytes and not 0)
                arg.ModifierArguments.Add(new SkipInitialBytesArgument(skipInitialBytes));

            yield return arg;
        }
    }

    /// <summary>
    /// The frame rate is attached before the argument is yielded.
    /// </summary>
    private static IEnumerable<IOption> Handle(ImageSequenceInputNodeData node, Graph<INodeData> graph)
    {
        var inputArgument = new InputImageSequenceArgument(node.FilePath);
        if (node.InputFrameRate.HasValue)
            inputArgument.ModifierArguments.Add(new ImageSequenceFrameRateArgument(node.InputFrameRate.Value));

        yield return inputArgument;

        // The start index is added after the yield, but to the same object. It still lands on the
        // argument once the caller continues the enumeration, and it needs both a start number and
        // a frame count.
        if (node.StartNumber.HasValue && node.NumberOfFrames.HasValue)
            inputArgument.ModifierArguments.Add(new StartFileIndexArgument(node.StartNumber.Value));
    }

    /// <summary>
    /// Marker inputs add a plain input with no streams or modifiers set here.
    /// </summary>
    private static IEnumerable<IOption> Handle(MarkerInputNodeData node, Graph<INodeData> graph)
    {
        yield return new InputFileArgument(node.FilePath);
    }

    /// <summary>
    /// Blank raw strings are skipped.
    /// </summary>
    private static IEnumerable<IOption> Handle(RawArgumentsNodeData node, Graph<INodeData> graph)
    {
        if (!string.IsNullOrWhiteSpace(node.RawInputArguments))
            yield return new RawInputArgument(node.RawInputArguments);

        if (!string.IsNullOrWhiteSpace(node.RawOutputArguments))
            yield return new RawOutputArgument(node.RawOutputArguments);
    }

    /// <summary>
    /// The metadata URL is preferred over the file path when file info exists. A forced codec is
    /// always applied, but the auto-detected codec is never forced on audio streams.
    /// </summary>
    private static IEnumerable<IOption> Handle(StreamInputNodeData node, Graph<INodeData> graph)
    {
        var arg = new InputFileArgument(node.FileNodeData.FileInfo?.Metadata.FfmpegUrl ?? node.FilePath)
        {
            Streams = [node.Stream]
        };

        if (node.ForceInputCodec.GetValue() is { } forceInputCodec)
            arg.ModifierArguments.Add(new ForceInputCodecArgument(forceInputCodec));
        else if (node.FileNodeData.Metadata?.AutoDetectedCodec.GetValue() is { } autoDetectedCodec &&
                 !node.Stream.IsAudio)
            arg.ModifierArguments.Add(new ForceInputCodecArgument(autoDetectedCodec));

        // In byte seek mode, the frame rate comes from this stream, or 25 when it has none.
        if (node.FileNodeData.Metadata?.SeekMode == SeekMode.Bytes)
            arg.ModifierArguments.Add(new InputFrameRateArgument(node.Stream.FramesPerSecond ?? 25.0));

        if (node.InputFrameRate.HasValue)
            arg.ModifierArguments.Add(new InputFrameRateArgument(node.InputFrameRate.Value));

        if (node.FileNodeData.Metadata?.SkipInitialBytes is { } skipInitialBytes and not 0)
            arg.ModifierArguments.Add(new SkipInitialBytesArgument(skipInitialBytes));

        yield return arg;
    }

    /// <summary>
    /// Subclips without a source path produce nothing. Outside byte seek mode, the clip is cut with
    /// a mark-in at its starting key frame and a mark-out that uses the input frame rate when one
    /// is given.
    /// </summary>
    private static IEnumerable<IOption> Handle(SubclipInputNodeData node, Graph<INodeData> graph)
    {
        if (string.IsNullOrWhiteSpace(node.Subclip.SourceFilePath))
            yield break;

        var arg = new SubclipInputFileArgument(node.Subclip)
        {
            Streams = node.Metadata?.Streams ?? []
        };

        if (node.ForceInputCodec.GetValue() is { } forceInputCodec)
            arg.ModifierArguments.Add(new ForceInputCodecArgument(forceInputCodec));
        else if (node.Metadata?.AutoDetectedCodec.GetValue() is { } autoDetectedCodec)
            arg.ModifierArguments.Add(new ForceInputCodecArgument(autoDetectedCodec));

        if (node.InputFrameRate.HasValue)
            arg.ModifierArguments.Add(new InputFrameRateArgument(node.InputFrameRate.Value));

        if (node.Subclip.SeekMode != SeekMode.Bytes)
        {
            arg.ModifierArguments.Add(new TimeMarkInArgument(node.Subclip.StartingKeyFrame));
            arg.ModifierArguments.Add(node.InputFrameRate.HasValue
                ? new SubclipTimeMarkOutArgument(node.Subclip, node.InputFrameRate.Value)
                : new SubclipTimeMarkOutArgument(node.Subclip));
        }

        yield return arg;
    }

    /// <summary>
    /// Like the subclip handler, but limited to one stream, with codec detection read from the
    /// parent file node and no source path check.
    /// </summary>
    private static IEnumerable<IOption> Handle(SubclipStreamInputNodeData node, Graph<INodeData> graph)
    {
        var arg = new SubclipInputFileArgument(node.Subclip)
        {
            Streams = [node.Stream]
        };

        if (node.ForceInputCodec.GetValue() is { } forceInputCodec)
            arg.ModifierArguments.Add(new ForceInputCodecArgument(forceInputCodec));
        else if (node.FileNodeData.Metadata?.AutoDetectedCodec.GetValue() is { } autoDetectedCodec)
            arg.ModifierArguments.Add(new ForceInputCodecArgument(autoDetectedCodec));

        if (node.InputFrameRate.HasValue)
            arg.ModifierArguments.Add(new InputFrameRateArgument(node.InputFrameRate.Value));

        if (node.Subclip.SeekMode != SeekMode.Bytes)
        {
            arg.ModifierArguments.Add(new TimeMarkInArgument(node.Subclip.StartingKeyFrame));

            if (node.InputFrameRate.HasValue)
                arg.ModifierArguments.Add(new SubclipTimeMarkOutArgument(node.Subclip, node.InputFrameRate.Value));
            else
                arg.ModifierArguments.Add(new SubclipTimeMarkOutArgument(node.Subclip));
        }

        yield return arg;
    }

    /// <summary>
    /// Shared by both visualisation handlers: motion vectors are shown when any of the three vector
    /// flags is set.
    /// </summary>
    private static IEnumerable<IOption> Handle(VisualizeMacroblockNodeData node)
    {
        if (node.IncludeForwardPredictedMotionVectorsOfPFrames ||
            node.IncludeForwardPredictedMotionVectorsOfBFrames ||
            node.IncludeBackwardPredictedMotionVectorsOfBFrames)
            yield return new ShowMotionVectorsArgument();
    }

    /// <summary>
    /// The colorized view uses ffmpeg's vis_mb_type debug mode, followed by the shared motion
    /// vector handling.
    /// </summary>
    private static IEnumerable<IOption> Handle(VisualizeMacroblockTypesNodeData nodeData, Graph<INodeData> graph)
    {
        if (nodeData.IncludeColorizedRepresentation)
            yield return new InputDebugArgument("vis_mb_type");

        foreach (var option in Handle(nodeData))
            yield return option;
    }

    /// <summary>
    /// Same as above for quantization parameters, using vis_qp.
    /// </summary>
    private static IEnumerable<IOption> Handle(VisualizeQuantizationParameterNodeData node, Graph<INodeData> graph)
    {
        if (node.IncludeColorizedRepresentation)
            yield return new InputDebugArgument("vis_qp");

        foreach (var option in Handle(node))
            yield return option;
    }
}
