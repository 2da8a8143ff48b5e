/*
 * Output node data that consumes all of its inputs and produces a single image. All transcoding
 * settings in the base are off or null, and OutputTypes is always Image. The alignment flags and
 * the input list take part in equality and hashing.
 */
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.NodeData;

public class FrameAverageOutputNodeData : OutputNodeData, ICanRedirectOutput, IConsumeAllInputs, IHaveOutputType
{
    /// <summary>
    /// The averaged result is a single image written to the output path.
    /// </summary>
    public FrameAverageOutputNodeData(object source, bool alignImages, bool quickAlign, string name, IList<INodeData> inputs, string outputPath)
        : base(source, null, outputPath, name, default, null, PixelFormat.SameAsInput, null, null, null, null, false, false, null, false, false, false)
    {
        AlignImages = alignImages;
        QuickAlign = quickAlign;
        Inputs = inputs;
        OutputTypes = NodeDataTypes.Image;
    }

    public bool AlignImages { get; }
    public bool QuickAlign { get; }

    /// <summary>
    /// Returns true only when Source implements ICanSendOutputToFileList and its
    /// SendOutputToFileListPane is true. A null or non-implementing Source yields false.
    /// </summary>
    public bool RedirectOutput() => Source is ICanSendOutputToFileList { SendOutputToFileListPane: true };
    public IList<INodeData> Inputs { get; }
    public NodeDataTypes OutputTypes { get; }

    protected bool Equals(FrameAverageOutputNodeData other)
    {
        // Requires an equal Source, both flags matching, the same inputs in the same order, and
        // ordinal matches of Name and OutputPath.
        return base.Equals(other) && Equals(Source, other.Source) && AlignImages == other.AlignImages &&
               QuickAlign == other.QuickAlign && Inputs.SequenceEqual(other.Inputs) && string.Equals(Name, other.Name, StringComparison.Ordinal) &&
               string.Equals(OutputPath, other.OutputPath, StringComparison.Ordinal) && OutputTypes == other.OutputTypes;
    }

    public override bool Equals(INodeData? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other.GetType() != GetType())
        {
            return false;
        }

        return Equals((FrameAverageOutputNodeData)other);
    }

    public override int GetHashCode()
    {
        int hashCode = (base.GetHashCode() * 397) ^ AlignImages.GetHashCode();
        hashCode     = (hashCode * 397) ^ QuickAlign.GetHashCode();

        // The XOR fold over inputs ignores their order, which still agrees with the
        // order-sensitive SequenceEqual in Equals.
        hashCode = Inputs.Aggregate(1, (curValue, x) => (x.GetHashCode() * 397) ^ curValue);
        hashCode = (hashCode * 397) ^ (int)OutputTypes;
        return hashCode;
    }
}
