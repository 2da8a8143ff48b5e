using INPUT.Lib.Models;
using System.Collections.Generic;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// An argument for the overlay filter
/// </summary>
/// <remarks>
/// All values are using the default value from FFmpeg.
/// </remarks>
internal class OverlayArgument : SingleOutputComplexFilterArgument
{
    /// <summary>
    /// The x coordinate to use for the overlay.
    /// </summary>
    /// <remarks>
    /// Superseded by <see cref="XExpression"/> if both are set.
    /// </remarks>
    public int? X { get; set; } = null;

    /// <summary>
    /// The y coordinate to use for the overlay.
    /// </summary>
    /// <remarks>
    /// Superseded by <see cref="YExpression"/> if both are set.
    /// </remarks>
    public int? Y { get; set; } = null;

    /// <summary>
    /// An expression to use for the x value of the overlay.
    /// </summary>
    /// <remarks>
    /// Supersedes <see cref="X"/> if both are set.
    /// </remarks>
    public string ?XExpression { get; set; } = null;

    /// <summary>
    /// An expression to use for the y value of the overlay.
    /// </summary>
    /// <remarks>
    /// Supersedes <see cref="Y"/> if both are set.
    /// </remarks>
    public string ?YExpression { get; set; } = null;

    /// <summary>
    /// What to do when the end of file is reached for any of the inputs.
    /// </summary>
    public EofAction ?EndOfFileAction { get; set; } = null;

    /// <summary>
    /// When should the x and y (X Expression) be evaluated?
    /// </summary>
    public Eval ?XyEval { get; set; } = null;

    /// <summary>
    /// Finish encoding when the shortest input stream ends.
    /// </summary>
    public bool ?Shortest { get; set; } = null;

    /// <summary>
    /// The format of the output stream.
    /// </summary>
    public Format ?OutputFormat { get; set; } = null;

    /// <summary>
    /// Should FFmpeg continue using the last overlay image when the overlay input stream ends?
    /// </summary>
    public bool ?RepeatLast { get; set; } = null;

    /// <inheritdoc />
    protected override StreamTypes AcceptedInputs { get; } = StreamTypes.Video;

    /// <inheritdoc />
    protected override string FilterName { get; } = "overlay";

    /// <inheritdoc />
    protected override IEnumerable<string> GetValues()
    {
        // An expression wins over the fixed coordinate, and a whitespace-only expression falls
        // back to X. If neither is set, no x is emitted and FFmpeg's default applies.
        if (!string.IsNullOrWhiteSpace(XExpression))
        {
            yield return $"x={XExpression}";
        }
        else if (X.HasValue)
        {
            yield return $"x={X.Value}";
        }

        // Y follows the same precedence as X.
        if (!string.IsNullOrWhiteSpace(YExpression))
        {
            yield return $"y={YExpression}";
        }
        else if (Y.HasValue)
        {
            yield return $"y={Y.Value}";
        }

        if (EndOfFileAction is not null)
        {
            // Enum names are lowercased, so EndAll becomes "endall" and Padd becomes "padd".
            yield return $"eof_action={EndOfFileAction.Value.ToString().ToLowerInvariant()}";
        }

        if (XyEval is not null)
        {
            // Eval and format values are single-quoted; the other options are not.
            yield return $"eval='{XyEval.Value.ToString().ToLowerInvariant()}'";
        }

        if (Shortest is not null)
        {
            // Booleans are written as 1 or 0. A null value leaves the option out entirely.
            yield return $"shortest={(Shortest.Value ? "1" : "0")}";
        }

        if (OutputFormat is not null)
        {
            yield return $"format='{OutputFormat.Value.ToString().ToLowerInvariant()}'";
        }

        if (RepeatLast is not null)
        {
            yield return $"repeatlast={(RepeatLast.Value ? "1" : "0")}";
        }
    }

    public enum EofAction
    {
        Repeat,
        EndAll,
        Padd
    }

    public enum Eval
    {
        Init,
        Frame
    }

    public enum Format
    {
        yuv420,
        yuv422,
        yuv444,
        rgb
    }
}
