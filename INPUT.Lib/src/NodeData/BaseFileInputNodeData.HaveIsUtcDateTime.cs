
/*
 * Passes IsUtcDateTime through to the Source when it supports it. Otherwise a read returns false
 * and a write is ignored.
 */
namespace INPUT.Lib.NodeData;

public partial class BaseFileInputNodeData : IHaveIsUtcDateTime
{
    public bool IsUtcDateTime
    {
        get => (Source as IHaveIsUtcDateTime)?.IsUtcDateTime ?? false;
        set
        {
            if (Source as IHaveIsUtcDateTime is { } haveIsUtcDateTime)
                haveIsUtcDateTime.IsUtcDateTime = value;
        }
    }
}
