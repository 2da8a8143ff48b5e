/*
 * Describes a canvas-composition node: a canvas size, an optional background, an optional text
 * overlay and layout options, applied over an ordered list of input nodes inherited from
 * OrderedConsumingNodeData. It marks itself as consuming every input and as needing processed
 * inputs. Per-input placement lives in InputData as CanvasEditorInputData records, and
 * EnsureCalculated asks the producing object to fill in positions when it can. Equality and
 * hashing cover the canvas settings but not InputData.
 */
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Models;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Settings;
using Newtonsoft.Json;

namespace INPUT.Lib.NodeData;

/// <summary>
///     Use for properly ordering files in a
///     <see cref="FilterComplexArguments.ConsumeMultipleDirectInputs" /> operation.
/// </summary>
public class CanvasEditorNodeData(
    object source,
    FfmpegSize canvasSize,
    Color? backgroundColor,
    string canvasText,
    Color? canvasTextForecolor,
    int canvasTextFontSize,
    Point? canvasTextPosition,
    NodeDataTypes outputTypes,
    IEnumerable<INodeData> files) : OrderedConsumingNodeData(source, outputTypes, files),
    IConsumeAllInputs,
    INeedProcessedInputs
{
    /// <summary>
    /// Mutable and excluded from Equals and GetHashCode, so filling or changing positions does not
    /// change the node's identity.
    /// </summary>
    public IList<CanvasEditorInputData> InputData { get; set; }

    /// <summary>
    /// Settable after construction and compared by Equals, though not mixed into GetHashCode.
    /// </summary>
    public FfmpegSize CanvasSize { get; set; } = canvasSize;

    public Color? BackgroundColor { get; } = backgroundColor;

    public string CanvasText { get; } = canvasText;

    public Color? CanvasTextForecolor { get; } = canvasTextForecolor;

    public int CanvasTextFontSize { get; } = canvasTextFontSize;

    public Point? CanvasTextPosition { get; } = canvasTextPosition;

    public bool ScaleInputs { get; init; }

    public bool AlignInputs { get; init; }

    public bool HoldGapFrames { get; init; }

    public string CanvasPadding { get; init; }

    /// <summary>
    /// Explicit implementation: visible only through the INeedProcessedInputs interface, and always
    /// true for this node.
    /// </summary>
    bool INeedProcessedInputs.ProcessInputs => true;


    public void EnsureCalculated()
    {
        // Does nothing when Source does not implement IEnsurePositionsCalculated; otherwise the
        // producer is handed this node to compute positions for.
        if (Source is IEnsurePositionsCalculated model)
        {
            model.EnsurePositionsCalculated(this);
        }
    }

    public static string GetFontFilePath()
    {
        // The plain path is returned; DrawTextFilter escapes it for the ffmpeg filter argument.
        // Returns null when the font file is absent, so callers must handle a missing font.
        var fontPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arialbd.ttf");

        return File.Exists(fontPath) ? fontPath : null;
    }

    protected bool Equals(CanvasEditorNodeData other)
    {
        return base.Equals(other) &&
               CanvasSize.Equals(other.CanvasSize) &&
               Equals(BackgroundColor, other.BackgroundColor) &&
               string.Equals(CanvasText, other.CanvasText, StringComparison.Ordinal) &&
               Equals(CanvasTextForecolor, other.CanvasTextForecolor) &&
               CanvasTextFontSize == other.CanvasTextFontSize &&
               Equals(CanvasTextPosition, other.CanvasTextPosition) &&
               ScaleInputs.Equals(other.ScaleInputs) &&
               string.Equals(CanvasPadding, other.CanvasPadding, StringComparison.Ordinal) &&
               AlignInputs.Equals(other.AlignInputs) &&
               HoldGapFrames.Equals(other.HoldGapFrames);
    }

    public override bool Equals(INodeData other)
    {
        // Requires the exact runtime type, so an instance of a subclass never equals a
        // CanvasEditorNodeData.
        return other is not null &&
               (ReferenceEquals(this, other) ||
                other.GetType() == GetType() &&
                Equals((CanvasEditorNodeData)other));
    }

    public override int GetHashCode()
    {
        // Unchecked lets the multiply-by-397 chain wrap on overflow instead of throwing in a
        // checked build context.
        unchecked
        {
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ BackgroundColor.GetHashCode();
            hashCode = (hashCode * 397) ^ (CanvasText is not null ? StringComparer.Ordinal.GetHashCode(CanvasText) : 0);
            hashCode = (hashCode * 397) ^ CanvasTextForecolor.GetHashCode();
            hashCode = (hashCode * 397) ^ CanvasTextFontSize;
            hashCode = (hashCode * 397) ^ CanvasTextPosition.GetHashCode();
            hashCode = (hashCode * 397) ^ ScaleInputs.GetHashCode();
            hashCode = (hashCode * 397) ^ (CanvasPadding is not null ? StringComparer.Ordinal.GetHashCode(CanvasPadding) : 0);
            hashCode = (hashCode * 397) ^ AlignInputs.GetHashCode();
            hashCode = (hashCode * 397) ^ HoldGapFrames.GetHashCode();
            return hashCode;
        }
    }

    internal record CePadFilter : PadFilter
    {
        /// <summary>
        /// SetsRequiredMembers tells the compiler this constructor satisfies the required members
        /// of PadFilter, so new CePadFilter() compiles without an object initializer for them.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
        public CePadFilter() { }
    }

    internal class CeOverlayArgument : OverlayArgument;
}

public record CanvasEditorInputData
{
    /// <summary>
    /// Protected parameterless constructor for Newtonsoft.Json deserialization; it leaves Source
    /// null, since Source is never written to JSON.
    /// </summary>
    [JsonConstructor]
    protected CanvasEditorInputData()
    {
    }

    /// <summary>
    /// Public construction requires a producing object and throws ArgumentNullException on null.
    /// </summary>
    public CanvasEditorInputData(object source) =>
        Source = source ?? throw new ArgumentNullException(nameof(source));

    public CanvasEditorInputData(object source, Point location)
        : this(source) => Location = location;

    [JsonIgnore]
    public object Source { get; init; }

    public Point Location { get; init; }

    public Size Size { get; init; }
}
