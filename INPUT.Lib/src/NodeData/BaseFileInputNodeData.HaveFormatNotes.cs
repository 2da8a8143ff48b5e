/*
 * Forwards FormatNotes to the Source when it implements IHaveFormatNotes. Otherwise a read returns
 * an empty string and a write is silently dropped.
 */
using static System.String;

namespace INPUT.Lib.NodeData;

public partial class BaseFileInputNodeData : IHaveFormatNotes
{
    /// <summary>
    ///     The format notes for this data.
    /// </summary>
    public string FormatNotes
    {
        get => Source is IHaveFormatNotes haveFormatNotes ? haveFormatNotes.FormatNotes : Empty;
        set
        {
            if ((Source as IHaveFormatNotes) is { } formatNotes) {
                formatNotes.FormatNotes = value;
            }
        }
    }
}
