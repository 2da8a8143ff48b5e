using Norderio.Ffmpeg.native.avutil;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
namespace Norderio.Ffmpeg.native.avfilter;

internal static partial class LibAVFilter
{
    /// <summary>
    /// Return the LIBAVFILTER_VERSION_INT constant.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("unsigned int")]
    public static partial uint avfilter_version();

    /// <summary>
    /// Return the libavfilter build-time configuration.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("const char *")]
    public static unsafe partial sbyte* avfilter_configuration();

    /// <summary>
    /// Return the libavfilter license.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("const char *")]
    public static unsafe partial sbyte* avfilter_license();

    /// <summary>
    /// Get the name of an AVFilterPad.
    /// </summary>
    /// <param name="pads">An array of AVFilterPads</param>
    /// <param name="pad_idx">Index of the pad in the array; it is the caller's responsibility to ensure the index is valid.</param>
    /// <returns>Name of the pad_idx'th pad in pads</returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("const char *")]
    public static unsafe partial sbyte* avfilter_pad_get_name([NativeTypeName("const AVFilterPad *")] AVFilterPad* pads, int pad_idx);

    /// <summary>
    /// Get the type of an AVFilterPad.
    /// </summary>
    /// <param name="pads">An array of AVFilterPads</param>
    /// <param name="pad_idx">Index of the pad in the array; it is the caller's responsibility to ensure the index is valid.</param>
    /// <returns>AVMediaType of the pad_idx'th pad in pads</returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("enum AVMediaType")]
    public static unsafe partial AVMediaType avfilter_pad_get_type([NativeTypeName("const AVFilterPad *")] AVFilterPad* pads, int pad_idx);

    /// <summary>
    /// Returns null for software links. The reference is not a new one, so the caller must not
    /// unref it.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial AVBufferRef* avfilter_link_get_hw_frames_ctx(AVFilterLink* link);

    /// <summary>
    /// A nonzero is_output counts output pads, and zero counts input pads.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("unsigned int")]
    public static unsafe partial uint avfilter_filter_pad_count([NativeTypeName("const AVFilter *")] AVFilter* filter, int is_output);

    /// <summary>
    /// Pad indices are zero-based and must be below avfilter_filter_pad_count for the respective
    /// side. Returns 0 or a negative AVERROR.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_link(AVFilterContext* src, [NativeTypeName("unsigned int")] uint srcpad, AVFilterContext* dst, [NativeTypeName("unsigned int")] uint dstpad);

    /// <summary>
    /// Entries the filter consumes are removed from *options. Anything left over was not
    /// recognized, so callers can report those entries.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_init_dict(AVFilterContext* ctx, AVDictionary** options);

    /// <summary>
    /// Also unlinks the filter and removes it from the graph that owns it.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial void avfilter_free(AVFilterContext* filter);

    /// <summary>
    /// Splices filt into an existing link: filt_srcpad_idx is its input pad and filt_dstpad_idx its
    /// output pad.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_insert_filter(AVFilterLink* link, AVFilterContext* filt, [NativeTypeName("unsigned int")] uint filt_srcpad_idx, [NativeTypeName("unsigned int")] uint filt_dstpad_idx);

    /// <summary>
    /// Returned as an untyped pointer; use it only as an opaque class handle for option lookups.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("const AVClass *")]
    public static unsafe partial nint* avfilter_get_class();

    /// <summary>
    /// Returns null if allocation fails.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial AVFilterGraph* avfilter_graph_alloc();

    /// <summary>
    /// Pass one of the AVFILTER_AUTO_CONVERT_* values defined below.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial void avfilter_graph_set_auto_convert(AVFilterGraph* graph, [NativeTypeName("unsigned int")] uint flags);

    /// <summary>
    /// Run this after all filters are linked. It checks for unconnected pads and negotiates formats
    /// between filters. Returns 0 or a negative AVERROR, and the sink getters below are only
    /// meaningful after it succeeds.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_graph_config(AVFilterGraph* graphctx, void* log_ctx);

    /// <summary>
    /// Takes the address of the graph pointer so it can set it to null after freeing the graph and
    /// every filter in it. A null pointer is accepted.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial void avfilter_graph_free(AVFilterGraph** graph);

    /// <summary>
    /// Returns null if allocation fails. Entries are freed with avfilter_inout_free.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial AVFilterInOut* avfilter_inout_alloc();

    /// <summary>
    /// Frees the whole linked list and sets *inout to null.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial void avfilter_inout_free(AVFilterInOut** inout);

    /// <summary>
    /// Call the segment steps in this order: create_filters, apply_opts, init, link. Each step
    /// expects the previous one to have run, and avfilter_graph_segment_apply performs all of them
    /// in one call.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_graph_segment_create_filters(AVFilterGraphSegment* seg, int flags);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_graph_segment_apply_opts(AVFilterGraphSegment* seg, int flags);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_graph_segment_init(AVFilterGraphSegment* seg, int flags);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_graph_segment_link(AVFilterGraphSegment* seg, int flags, AVFilterInOut** inputs, AVFilterInOut** outputs);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_graph_segment_apply(AVFilterGraphSegment* seg, int flags, AVFilterInOut** inputs, AVFilterInOut** outputs);

    /// <summary>
    /// Frees the segment and sets *seg to null; filters already moved into the graph stay owned by
    /// the graph.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial void avfilter_graph_segment_free(AVFilterGraphSegment** seg);

    /// <summary>
    /// Returns AVERROR_EOF once every sink has reached end of stream, and AVERROR(EAGAIN) when more
    /// input is needed.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int avfilter_graph_request_oldest(AVFilterGraph* graph);

    /// <summary>
    /// Get a frame with filtered data from sink and put it in frame.
    /// </summary>
    /// <param name="ctx">pointer to a buffersink or abuffersink filter context.</param>
    /// <param name="frame">pointer to an allocated frame that will be filled with data. The data must be freed using av_frame_unref() / av_frame_free()</param>
    /// <param name="flags">a combination of AV_BUFFERSINK_FLAG_* flags</param>
    /// <returns>
    /// >= 0 in for success, a negative AVERROR code for failure.
    /// AVERROR(EAGAIN) if no frames are available at this point; more input frames must be added to the filtergraph to get more output.
    /// AVERROR_EOF if there will be no more output frames on this sink.
    /// A different negative AVERROR code in other failure cases.
    /// </returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_frame_flags(AVFilterContext* ctx, AVFrame* frame, int flags);

    /// <summary>
    /// Set the frame size for an audio buffer sink.
    /// </summary>
    /// <param name="ctx">Pointer to the sink.</param>
    /// <param name="frame_size">the frame size to set.</param>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial void av_buffersink_set_frame_size(AVFilterContext* ctx, [NativeTypeName("unsigned int")] uint frame_size);

    /// <summary>
    /// Get the properties of the stream
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("enum AVMediaType")]
    public static unsafe partial AVMediaType av_buffersink_get_type([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    /// <summary>
    /// Timestamps of frames pulled from this sink are in this time base.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial AVRational av_buffersink_get_time_base([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    /// <summary>
    /// The result is an AVPixelFormat for video sinks and an AVSampleFormat for audio sinks, so
    /// read it with av_buffersink_get_type.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_format([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial AVRational av_buffersink_get_frame_rate([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_w([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_h([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial AVRational av_buffersink_get_sample_aspect_ratio([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("enum AVColorSpace")]
    public static unsafe partial AVColorSpace av_buffersink_get_colorspace([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("enum AVColorRange")]
    public static unsafe partial AVColorRange av_buffersink_get_color_range([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("enum AVAlphaMode")]
    public static unsafe partial AVAlphaMode av_buffersink_get_alpha_mode([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_channels([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    /// <summary>
    /// Copies into a caller-provided layout, which must be uninitialized before the call and
    /// released with av_channel_layout_uninit afterwards.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_ch_layout([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx, AVChannelLayout* ch_layout);

    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_sample_rate([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    /// <summary>
    /// Returns null when the sink carries software frames. The reference stays owned by the sink.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial AVBufferRef* av_buffersink_get_hw_frames_ctx([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx);

    /// <summary>
    /// The count is written to *nb_side_data. The returned array belongs to the sink and must not
    /// be freed.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("const AVFrameSideData *const *")]
    public static unsafe partial AVFrameSideData** av_buffersink_get_side_data([NativeTypeName("const AVFilterContext *")] AVFilterContext* ctx, int* nb_side_data);

    /// <summary>
    /// Get a frame with filtered data from sink and put it in frame.
    /// </summary>
    /// <param name="ctx">pointer to a context of a buffersink or abuffersink AVFilter.</param>
    /// <param name="frame">pointer to an allocated frame that will be filled with data. The data must be freed using av_frame_unref() / av_frame_free()</param>
    /// <returns>
    /// ret >= 0 on success,
    /// a negative AVERROR on failure.
    /// </returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_frame(AVFilterContext* ctx, AVFrame* frame);

    /// <summary>
    /// Get a frame with filtered data from sink and put it in frame.
    /// </summary>
    /// <param name="ctx">pointer to a sink.</param>
    /// <param name="frame">pointer to an allocated frame that will be filled with data. The data must be freed using av_frame_unref() / av_frame_free()</param>
    /// <param name="nb_samples">number of audio samples per frame. Pass 0 to request all samples buffered at the moment.</param>
    /// <returns>
    /// ret >= 0 on success,
    /// a negative AVERROR on failure.
    /// </returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersink_get_samples(AVFilterContext* ctx, AVFrame* frame, int nb_samples);

    /// <summary>
    /// Get the number of failed requests.
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("unsigned int")]
    public static unsafe partial uint av_buffersrc_get_nb_failed_requests(AVFilterContext* buffer_src);

    /// <summary>
    /// Allocate a new AVBufferSrcParameters instance. It should be freed by the caller with av_free().
    /// </summary>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial AVBufferSrcParameters* av_buffersrc_parameters_alloc();

    /// <summary>
    /// Initialize the buffersrc or abuffersrc filter with the provided parameters. This function may be called multiple times, the later calls override the previous ones. Some of the parameters may also be set through AVOptions, then whatever method is used last takes precedence.
    /// </summary>
    /// <param name="ctx">an instance of the buffersrc or abuffersrc filter</param>
    /// <param name="param1">the stream parameters. The frames later passed to this filter must conform to those parameters. All the allocated fields in param1->hw_frames_ctx, as well as param1->ch_layout.outchannel_map (if any) are owned by the caller and are not referenced internally.</param>
    /// <returns>0 on success, a negative AVERROR code on failure.</returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersrc_parameters_set(AVFilterContext* ctx, AVBufferSrcParameters* param1);

    /// <summary>
    /// Add a frame to the buffer source.
    /// </summary>
    /// <param name="ctx">an instance of the buffersrc filter</param>
    /// <param name="frame">frame to add</param>
    /// <returns>0 on success, a negative AVERROR on error.</returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersrc_write_frame(AVFilterContext* ctx, [NativeTypeName("const AVFrame *")] AVFrame* frame);

    /// <summary>
    /// Add a frame to the buffer source.
    /// </summary>
    /// <param name="ctx">an instance of the buffersrc filter</param>
    /// <param name="frame">frame to add</param>
    /// <returns>0 on success, a negative AVERROR on error.</returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersrc_add_frame(AVFilterContext* ctx, AVFrame* frame);

    /// <summary>
    /// Add a frame to the buffer source.
    /// </summary>
    /// <param name="buffer_src">pointer to a buffer source context</param>
    /// <param name="frame">a frame, or NULL to mark EOF</param>
    /// <param name="flags">a combination of AV_BUFFERSRC_FLAG_NO_CHECK_FORMAT, AV_BUFFERSRC_FLAG_PUSH, AV_BUFFERSRC_FLAG_KEEP_REF</param>
    /// <returns>
    /// >= 0 in case of success, a negative AVERROR code in case of failure
    /// </returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersrc_add_frame_flags(AVFilterContext* buffer_src, AVFrame* frame, int flags);

    /// <summary>
    /// Close the buffer source after EOF, and set EOF timestamp to pts.
    /// </summary>
    /// <param name="ctx">an instance of the buffersrc filter</param>
    /// <param name="pts">timestamp of EOF</param>
    /// <param name="flags">AV_BUFFERSRC_CLOSE_FLAG_* flags</param>
    /// <returns>0 on success, a negative AVERROR code on failure</returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersrc_close(AVFilterContext* ctx, [NativeTypeName("int64_t")] long pts, [NativeTypeName("unsigned int")] uint flags);

    /// <summary>
    /// Get the internal state of the buffer soruce filter.
    /// </summary>
    /// <param name="ctx">The context of the buffer filter.</param>
    /// <returns>0 if all is well, or one of the EOF constants in case of error.</returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int av_buffersrc_get_status(AVFilterContext* ctx);

    /// <summary>
    /// AVFILTER_AUTO_CONVERT_NONE is -1, but avfilter_graph_set_auto_convert takes a uint, so it
    /// needs an unchecked cast and arrives as 0xFFFFFFFF. ALL is 0, which is also the library's
    /// default behaviour.
    /// </summary>
    internal const int AVFILTER_AUTO_CONVERT_ALL = 0;
    internal const int AVFILTER_AUTO_CONVERT_NONE = -1;
    /// <summary>
    /// These flags are uint, while av_buffersrc_add_frame_flags takes an int, so they need a cast
    /// and can be OR-combined. Without KEEP_REF the source takes over the frame's reference and
    /// resets the frame, so the caller must not reuse its data afterwards. PUSH makes the graph
    /// process the frame immediately.
    /// </summary>
    internal const uint AV_BUFFERSRC_FLAG_NO_CHECK_FORMAT = 1;
    internal const uint AV_BUFFERSRC_FLAG_PUSH = 4;
    internal const uint AV_BUFFERSRC_FLAG_KEEP_REF = 8;

    /// <summary>
    /// Iterate over all registered filters.
    /// </summary>
    /// <param name="opaque">a pointer where libavfilter will store the iteration state. Must point to NULL to start the iteration.</param>
    /// <returns>the next registered filter or NULL when the iteration is finished</returns>
    [LibraryImport("avfilter", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("const AVFilter *")]
    public static unsafe partial AVFilter* av_filter_iterate(void** opaque);

    /// <summary>
    /// The string arguments are raw pointers, so the caller must pass NUL-terminated UTF-8 that
    /// stays pinned for the whole call. The response is written into res, at most res_len bytes,
    /// and res may be null with res_len 0. Returns a negative AVERROR if the filter does not
    /// support the command.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_process_command", ExactSpelling = true)]
    internal static extern unsafe int avfilter_process_command_native(AVFilterContext* __filter_native, byte* __cmd_native, byte* __arg_native, byte* __res_native, int __res_len_native, int __flags_native);

    /// <summary>
    /// Returns null for an unknown name. The returned filter is static and must not be freed.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_get_by_name", ExactSpelling = true)]
    internal static extern unsafe AVFilter* avfilter_get_by_name_native(byte* __name_native);

    /// <summary>
    /// args may be null to initialize with default options. Each filter context may be initialized
    /// only once.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_init_str", ExactSpelling = true)]
    internal static extern unsafe int avfilter_init_str_native(AVFilterContext* __ctx_native, byte* __args_native);

    /// <summary>
    /// The name may be null, in which case the library generates one. The returned context is not
    /// initialized yet: call avfilter_init_str or avfilter_init_dict before linking it.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_alloc_filter", ExactSpelling = true)]
    internal static extern unsafe AVFilterContext* avfilter_graph_alloc_filter_native(AVFilterGraph* __graph_native, AVFilter* __filter_native, byte* __name_native);

    /// <summary>
    /// Returns null when no filter instance with this name is in the graph.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_get_filter", ExactSpelling = true)]
    internal static extern unsafe AVFilterContext* avfilter_graph_get_filter_native(AVFilterGraph* __graph_native, byte* __name_native);

    /// <summary>
    /// Allocates and initializes the filter in one step. On failure it returns a negative AVERROR
    /// and leaves no usable context in *filt_ctx. args may be null to use default options.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_create_filter", ExactSpelling = true)]
    internal static extern unsafe int avfilter_graph_create_filter_native(AVFilterContext** __filt_ctx_native, AVFilter* __filt_native, byte* __name_native, byte* __args_native, void* __opaque_native, AVFilterGraph* __graph_ctx_native);

    /// <summary>
    /// The inputs and outputs lists are passed by value, not through a double pointer, so this call
    /// takes them over. The caller must not free them afterwards.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_parse", ExactSpelling = true)]
    internal static extern unsafe int avfilter_graph_parse_native(AVFilterGraph* __graph_native, byte* __filters_native, AVFilterInOut* __inputs_native, AVFilterInOut* __outputs_native, void* __log_ctx_native);

    /// <summary>
    /// inputs and outputs are in/out lists. After the call they hold the unlinked pads, and the
    /// caller frees them with avfilter_inout_free.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_parse_ptr", ExactSpelling = true)]
    internal static extern unsafe int avfilter_graph_parse_ptr_native(AVFilterGraph* __graph_native, byte* __filters_native, AVFilterInOut** __inputs_native, AVFilterInOut** __outputs_native, void* __log_ctx_native);

    /// <summary>
    /// Allocates and returns the open input and output lists through the double pointers. The
    /// caller owns them and frees them with avfilter_inout_free.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_parse2", ExactSpelling = true)]
    internal static extern unsafe int avfilter_graph_parse2_native(AVFilterGraph* __graph_native, byte* __filters_native, AVFilterInOut** __inputs_native, AVFilterInOut** __outputs_native);

    /// <summary>
    /// graph_str must be NUL-terminated UTF-8. On success *seg receives a segment the caller owns
    /// and must release with avfilter_graph_segment_free, even if later steps fail.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_segment_parse", ExactSpelling = true)]
    internal static extern unsafe int avfilter_graph_segment_parse_native(AVFilterGraph* __graph_native, byte* __graph_str_native, int __flags_native, AVFilterGraphSegment** __seg_native);

    /// <summary>
    /// target names a filter instance, or "all" for every filter; the strings must be
    /// NUL-terminated UTF-8.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_send_command", ExactSpelling = true)]
    internal static extern unsafe int avfilter_graph_send_command_native(AVFilterGraph* __graph_native, byte* __target_native, byte* __cmd_native, byte* __arg_native, byte* __res_native, int __res_len_native, int __flags_native);

    /// <summary>
    /// ts is in seconds. The command is run when a frame reaching that time passes through the
    /// target, not immediately, so a past ts fires on the next frame.
    /// </summary>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_queue_command", ExactSpelling = true)]
    internal static extern unsafe int avfilter_graph_queue_command_native(AVFilterGraph* __graph_native, byte* __target_native, byte* __cmd_native, byte* __arg_native, int __flags_native, double __ts_native);

    /// <summary>
    /// Dump a graph into a human-readable string representation.
    /// </summary>
    /// <param name="__graph_native">the graph to dump</param>
    /// <param name="__options_native">formatting options; currently ignored</param>
    /// <returns>a string, or NULL in case of memory allocation failure; the string must be freed using av_free</returns>
    [DllImport("avfilter", EntryPoint = "avfilter_graph_dump", ExactSpelling = true)]
    internal static extern unsafe byte* avfilter_graph_dump_native(AVFilterGraph* __graph_native, byte* __options_native);
    /// <summary>
    /// String form of <see cref="avfilter_get_by_name_native"/>: the name is passed as NUL-terminated UTF-8.
    /// </summary>
    public static unsafe AVFilter* avfilter_get_by_name(string name)
    {
        byte* __name_native = Utf8StringMarshaller.ConvertToUnmanaged(name);
        try { return avfilter_get_by_name_native(__name_native); }
        finally { Utf8StringMarshaller.Free(__name_native); }
    }

    /// <summary>
    /// String form of <see cref="avfilter_graph_create_filter_native"/>: name and args are passed as
    /// NUL-terminated UTF-8, a null args as a null pointer.
    /// </summary>
    public static unsafe int avfilter_graph_create_filter(AVFilterContext** filt_ctx, AVFilter* filt, string? name, string? args, void* opaque, AVFilterGraph* graph_ctx)
    {
        byte* __name_native = Utf8StringMarshaller.ConvertToUnmanaged(name);
        byte* __args_native = Utf8StringMarshaller.ConvertToUnmanaged(args);
        try { return avfilter_graph_create_filter_native(filt_ctx, filt, __name_native, __args_native, opaque, graph_ctx); }
        finally
        {
            Utf8StringMarshaller.Free(__name_native);
            Utf8StringMarshaller.Free(__args_native);
        }
    }
}
