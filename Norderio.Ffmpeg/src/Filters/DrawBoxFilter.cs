using Norderio.Ffmpeg.Models;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Filter specification for initializing a box drawing filter.
/// </summary>
public record DrawBoxFilter : FilterSpecBase, IEquatable<DrawBoxFilter>
{
    /// <inheritdoc />
    public override MediaTypes Inputs { get; } = MediaTypes.Video;

    /// <inheritdoc />
    public override string Filter { get; } = "drawbox";

    /// <summary>
    /// Gets the value indicating the top left corner x coordinate of the box to overlay.
    /// </summary>
    [FilterProperty("x")]
    public double? X
    {
        // Coordinates are doubles, so fractional positions are passed through as they stand; null
        // leaves the option out.
        get;
        init;
    }

    /// <summary>
    /// Gets the value indicating the top left corner y coordinate of the box to overlay.
    /// </summary>
    [FilterProperty("y")]
    public double? Y
    {
        get;
        init;
    }

    /// <summary>
    /// Gets the value indicating the width of the rectangle to overlay.
    /// </summary>
    [FilterProperty("w")]
    public double? Width
    {
        get;
        init;
    }

    /// <summary>
    /// Gets the value indicating the height of the rectangle to overlay.
    /// </summary>
    [FilterProperty("h")]
    public double? Height
    {
        get;
        init;
    }

    /// <summary>
    /// Gets the value indicating the color of the rectangle to overlay.
    /// </summary>
    [FilterProperty("color")]
    public Color? Color
    {
        // Null omits color so the transcoder's default box colour is used.
        get;
        init;
    }

    /// <summary>
    /// Gets the value indicating the thickness of the rectangle to overlay.
    /// </summary>
    [FilterProperty("t")]
    public string? Thickness
    {
        // Unlike the other options this defaults to an empty string rather than null, so whether
        // an empty thickness is written or skipped depends on how the query builder handles empty
        // strings.
        get;
        init;
    } = "";
}
