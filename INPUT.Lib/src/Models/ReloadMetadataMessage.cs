/*
 * Wraps the FileInputNodeData given to the constructor. Two messages are equal, and hash alike,
 * exactly when the wrapped data are equal by that type's own Equals and GetHashCode.
 */
using INPUT.Lib.NodeData;

namespace INPUT.Lib.Models;

public class ReloadMetadataMessage
{
    public ReloadMetadataMessage(FileInputNodeData fileNodeData)
    {
        // Rejects null here. The property is get-only, so it keeps this non-null instance for the
        // object's lifetime.
        ArgumentNullException.ThrowIfNull(fileNodeData);
        FileNodeData = fileNodeData;
    }

    public FileInputNodeData FileNodeData { get; }

    protected bool Equals(ReloadMetadataMessage other)
    {
        // The static Equals goes through FileInputNodeData's Equals override, so what counts as
        // equal depends on that type.
        return Equals(FileNodeData, other.FileNodeData);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((ReloadMetadataMessage)obj);
    }

    public override int GetHashCode()
    {
        if (FileNodeData == null)
        {
            return 0;
        }
        return FileNodeData.GetHashCode();
    }
}
