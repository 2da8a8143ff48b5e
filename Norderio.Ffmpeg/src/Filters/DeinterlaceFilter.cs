using System.ComponentModel;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Filter specification for initializing a deinterlace filter.
/// </summary>
public record DeinterlaceFilter : FilterSpecBase, IEquatable<DeinterlaceFilter>
{
    /// <summary>
    /// Enumerates the various deinterlace modes for the deinterliace filter.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// 'send_frame' - send one frame for each frame.
        /// </summary>
        [Description("send_frame")]
        SendFrame,

        /// <summary>
        /// 'send_field' - send one frame for each field.
        /// </summary>
        [Description("send_field")]
        SendField,

        /// <summary>
        /// 'send_frame_nospatial' - send one frame for each frame with skipping spatial interlacing check.
        /// </summary>
        [Description("send_frame_nospatial")]
        SendFrameNonSpacial,

        /// <summary>
        /// 'send_field_nospatial' - send one frame for each field with skipping spatial interlacing check.
        /// </summary>
        [Description("send_field_nospatial")]
        SendFieldNonSpacial
    }

    /// <summary>
    /// Enumerates the various deinterlace parity modes for the deinterlace filter.
    /// </summary>
    public enum Parity
    {
        /// <summary>
        /// 'tff' - assume top field first.
        /// </summary>
        [Description("tff")]
        Tff,

        /// <summary>
        /// 'bff' - assume bottom field first.
        /// </summary>
        [Description("bff")]
        Bff,

        /// <summary>
        /// 'auto' - auto detect parity.
        /// </summary>
        [Description("auto")]
        Auto = -1
    }

    /// <summary>
    /// Enumerates the various deinterlace deinterlace modes for the deinterlace filter.
    /// </summary>
    public enum Deint
    {
        /// <summary>
        /// 'auto' - deinterlace all frames.
        /// </summary>
        [Description("auto")]
        All,

        /// <summary>
        /// 'interlaced' - Only deinterlace frames marked as interlaced.
        /// </summary>
        [Description("interlaced")]
        Interlaced
    }

    /// <inheritdoc />
    public override MediaTypes Inputs { get; } = MediaTypes.Video;

    /// <inheritdoc />
    public override string Filter { get; } = "yadif";

    /// <summary>
    /// Gets the value indicating the input deinterlace mode.
    /// </summary>
    /// <value>
    /// The input deinterlace mode. The default value is 'send_frame'.
    /// </value>
    /// <remarks>
    /// Handles FFmpeg's argument with the same name.
    /// </remarks>
    [FilterProperty("mode")]
    public Mode? DeinterlaceMode
    {
        // Left null, the mode option is omitted from the filter arguments so the transcoder's own
        // default applies; otherwise the enum's Description text is what gets written.
        get;
        init;
    }

    /// <summary>
    /// Gets the value indicating the input deinterlace's Parity.
    /// </summary>
    /// <value>
    /// The input deinterlace parity mode. The default value is 'auto'.
    /// </value>
    /// <remarks>
    /// Handles FFmpeg's argument with the name 'parity'.
    /// </remarks>
    [FilterProperty("parity")]
    public Parity? DeinterlaceParity
    {
        // Auto is declared as -1 so the underlying numbers match the transcoder's parity values,
        // but the Description text is what names the option value.
        get;
        init;
    }

    /// <summary>
    /// Gets the value indicating the deinterlace deint mode.
    /// </summary>
    /// <value>
    /// The input deinterlace mode. The default value is 'all'.
    /// </value>
    /// <remarks>
    /// Handles FFmpeg's argument with the name <c>deint</c>.
    /// </remarks>
    [FilterProperty("deint")]
    public Deint? DeinterlaceDeint
    {
        // Leaving this null keeps deint out of the arguments, which is not the same as choosing
        // All, although both currently end up deinterlacing every frame.
        get;
        init;
    }
}
