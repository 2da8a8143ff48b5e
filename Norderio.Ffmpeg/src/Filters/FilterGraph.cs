/*
 * Keeps a filter graph's shape as specs and connections in the Graph base, with one buffer sink as
 * its only leaf and named buffer sources as its roots, and builds the native libavfilter graph
 * lazily from it. SendFrame copies each frame's parameters into its source spec. Once every
 * registered source has sent a frame, BuildGraph creates, links and configures the native graph.
 * Frames that arrive before that are queued and flushed after configuration. A later frame whose
 * parameters differ from its spec triggers a rebuild, and GetFrame pulls filtered frames from the
 * sink.
 */
using Norderio.Ffmpeg.native.avfilter;
using Norderio.Ffmpeg.Util;
using CommunityToolkit.Diagnostics;
using System.Collections.Concurrent;

namespace Norderio.Ffmpeg.Filters;

public unsafe class FilterGraph : Graph<FilterSpecBase>, IDisposable
{
    private bool   _Disposed;
    private nint   Pointer {get; set;}
    internal AVFilterGraph* Native => (AVFilterGraph*)Pointer;
    
    public BufferSinkFilter SinkSpec {get;}
    public Rational TimeBase => (Rational) LibAVFilter.av_buffersink_get_time_base (_Sink.Native);
    private Dictionary<string, FilterContext> Sources {get;set;} = [];
    /// <summary>
    /// Early frames, each paired with its source's name, which BuildGraph writes and disposes in
    /// arrival order.
    /// </summary>
    private Queue<(string, Frame)> Buffer {get;} = [];
    /// <summary>
    /// The first build waits until this holds every key of SourceSpecs.
    /// </summary>
    private HashSet<string> ReceivedInputs {get;} = [];
    private Dictionary<string, BufferSourceFilter> SourceSpecs {get;} = [];
    private FilterContext _Sink;

    public FilterGraph (BufferSinkFilter sink)
    {
        SinkSpec = sink;
        Add (sink);
    }

    /// <summary>
    /// Chains the specs in a line, source to filters[0] to filters[1] and on to the sink; with no
    /// filters the source connects straight to the sink.
    /// </summary>
    public FilterGraph (BufferSourceFilter source, BufferSinkFilter sink, params FilterSpecBase[] filters) : this (sink)
    {
        SourceSpecs[source.Name] = source;
        Add (source);

        FilterSpecBase start = source;
        foreach (var filter in filters)
        {
            Add (filter);
            Connect (start, filter);
            start = filter;
        }

        Connect (start, sink);
    }

    protected virtual void Dispose (bool disposing)
    {
        while (!_Disposed)
        {
            var graph = Native;
            LibAVFilter.avfilter_graph_free (&graph);
            _Disposed = true;
            return;
        }
    }

    ~FilterGraph()
    {
        Dispose (disposing: false);
    }

    public void Dispose()
    {
        Dispose (disposing: true);
        GC.SuppressFinalize (this);
    }

    public void AddSource (BufferSourceFilter source)
    {
        Add (source);
        SourceSpecs[source.Name] = source;
    }

    private bool BuildGraph()
    {
        // Only the first build waits for inputs; once a native graph exists, each call rebuilds it
        // from scratch.
        if (Native == null && !SourceSpecs.Keys.All (ReceivedInputs.Contains))
            return false;

        // Native Pointer must be null to call config.
        var graph = Native;
        LibAVFilter.avfilter_graph_free (&graph);
        Pointer = (nint)LibAVFilter.avfilter_graph_alloc();

        //Create FilterContext's
        var contexts = this.Select (f => f).ToDictionary (f => f, CreateContext);

        ConcurrentDictionary<FilterContext, uint> srcPads, dstPads;
        srcPads = [];
        dstPads = [];

        //Link nodes
        foreach (var edge in Connections)
        {
            if (contexts.TryGetValue (edge.Source, out var source) &&
                contexts.TryGetValue (edge.Destination, out var dest))
            {
                // Pads are numbered per context in edge order: a context's first outgoing edge
                // uses source pad 0 and its second uses pad 1, and incoming edges are counted the
                // same way.
                source.Link (srcPads.GetOrAdd (source, 0), dest, dstPads.GetOrAdd (dest, 0));
                srcPads[source]++;
                dstPads[dest]++;
            }
        }

        //Configure graph
        Sources = GetRootItems().ToDictionary (x => x.Name, x => contexts[x]);
        // Single throws unless there is exactly one leaf.
        _Sink   = contexts[GetLeafItems().Single()];
        Guard.IsGreaterThanOrEqualTo (LibAVFilter.avfilter_graph_config (Native, log_ctx: null), 0, "avfilter_graph_config");

        //Send buffered frames
        while (Buffer.TryDequeue (out var pair))
        {
            // Each queued frame is disposed even if the lookup or the write throws; the write's
            // result is not checked.
            var (name, owned) = pair;

            try
            {
                var source = Sources[name];
                LibAVFilter.av_buffersrc_write_frame (source.Native, owned.Native);
            }
            finally
            {
                owned.Dispose();
            }
        }

        return true;
    }

    private FilterContext CreateContext (FilterSpecBase filterSpec)
    {
        AVFilterContext* filter = null;
        Filter filterRef = filterSpec.Filter;

        LibAVFilter.avfilter_graph_create_filter (
            &filter,
            filterRef.Native,
            filterSpec.Name,
            filterSpec.Options,
            null,
            Native);

        Guard.IsTrue (filter != null, $"Failed to create filter {filterSpec.Name} of type {filterSpec.Filter} with options {filterSpec.Options}");

        return new FilterContext (filter);
    }

    public int SendFrame (Frame frame, BufferSourceFilter source)
    {
        // Returns -22 for a source never added through the constructor or AddSource, or for a
        // default frame before any graph exists; otherwise source becomes the registered spec.
        if ((Native == null && frame == default) || !SourceSpecs.TryGetValue (source.Name, out source))
            return -22;


        // Rebuild when no graph exists yet, or when a non-default frame's parameters differ from
        // the spec; the sink's media type picks which fields are compared.
        if (Native == null ||
           (frame != default &&
                ((MediaType) LibAVFilter.av_buffersink_get_type(_Sink.Native) switch
                {
                    MediaType.Audio =>
                        source.SampleRate    != frame.SampleRate    ||
                        source.ChannelLayout != frame.ChannelLayout ||
                        source.SampleFormat  != (SampleFormat)frame.Format,

                    MediaType.Video =>
                        source.Width       != frame.Width       ||
                        source.Height      != frame.Height      ||
                        source.ColorSpace  != frame.ColorSpace  ||
                        source.PixelFormat != (PixelFormat)frame.Format ||
                        source.ColorRange  != frame.ColorRange,

                    _ => false
                }))
           )
        {

            var oldStage = source;
            // Audio and video fields are both copied from the frame, so the next comparison
            // matches.
            var newStage = 
                oldStage with {
                        PixelFormat   = (PixelFormat)frame.Format,
                        Width         = frame.Width,
                        Height        = frame.Height,
                        ColorSpace    = frame.ColorSpace,
                        ColorRange    = frame.ColorRange,
                        SampleFormat  = (SampleFormat)frame.Format,
                        SampleRate    = frame.SampleRate,
                        ChannelLayout = frame.ChannelLayout
                };

            SourceSpecs[source.Name] = newStage;
            Replace (oldStage, newStage);
            ReceivedInputs.Add (source.Name);

            // Acts as an if: while other sources are still missing, the frame's reference moves
            // into the queue and 0 is returned; after a successful build, this frame is written
            // after the flushed ones.
            while (!BuildGraph())
            {
                Buffer.Enqueue ((source.Name, frame.MoveRef()));
                return 0;
            }
        }

        var src = Sources[source.Name];
        return LibAVFilter.av_buffersrc_write_frame (src.Native, frame.Native);
    }

    public Frame GetFrame (out int error)
    {
        //We need an input first
        if (Native == null)
        {
            error = -22;
            return default;
        }
        
        var frame = new Frame();
        // The frame is returned whatever the result, so callers check error first.
        error = LibAVFilter.av_buffersink_get_frame (_Sink.Native, frame.Native);
        return frame;
    }
}
