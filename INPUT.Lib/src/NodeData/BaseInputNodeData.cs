/*
 * Holds the shared data of graph nodes that feed an ffmpeg input, and mirrors runtime status back
 * to the object that produced the node. The constructor stores the descriptive values once.
 * PreviewImage, State, IsActive and Progress stay mutable, and each change is pushed to Source
 * when Source implements IHavePreviewImage or IHandleStateChanges. Equality and hashing look only
 * at the descriptive values, while subclasses supply the typed Equals(INodeData) that
 * Equals(object) dispatches to.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;

namespace INPUT.Lib.NodeData;

/// <summary>
///     An ancestor class for all graph nodes which can be given to the ffmpeg <c>-i</c> input argument.
///     See <see cref="ExpandedInput" />, <see cref="NormalInput" />, and <see cref="SheetInput" />.
/// </summary>
public abstract class BaseInputNodeData : IInputNodeData
{
    /// <summary>
    /// An activation counter rather than a flag: each set to true adds one and each set to false
    /// subtracts one, so IsActive stays true until every activation has been released.
    /// </summary>
    private int _IsActive;

    /// <summary>
    ///     An ancestor class for all graph nodes which can be given to the ffmpeg <c>-i</c> input argument.
    ///     See <see cref="ExpandedInput" />, <see cref="NormalInput" />, and <see cref="SheetInput" />.
    /// </summary>
    protected BaseInputNodeData(object source,
        string name,
        ForceInputCodec forceInputCodec,
        double? inputFrameRate,
        NodeDataTypes outputTypes,
        Metadata nodeMetadata,
        InputNodeState state,
        string previewImage)
    {
        // Source is assigned first because the PreviewImage and State setters below read it to
        // notify the producing object; a null name becomes empty and null metadata becomes a fresh
        // instance.
        Source = source;
        Name = name ?? string.Empty;
        ForceInputCodec = forceInputCodec;
        InputFrameRate = inputFrameRate;
        OutputTypes = outputTypes;
        NodeMetadata = nodeMetadata ?? new Metadata();
        State = state;
        PreviewImage = previewImage;
    }

    /// <summary>The object which produced this <see cref="INodeData" />.</summary>
    public object Source { get; }

    private string previewImage;
    public string PreviewImage
    {
        get => previewImage;
        set
        {
            previewImage = value;
            // Keeps the producing object's preview in step, including the value given at
            // construction.
            if (Source is IHavePreviewImage model)
            {
                model.PreviewImage = previewImage;
            }
        }
    }

    /// <inheritdoc cref="IInputNodeData.Name" />
    public string Name { get; }

    public virtual ForceInputCodec ForceInputCodec { get; }

    public double? InputFrameRate { get; }

    public virtual NodeDataTypes OutputTypes { get; }

    public Metadata NodeMetadata { get; }

    public DateTime? FileDateTime => NodeMetadata.GetFileDateTime(null);

    public DateTime? OriginalDateTime => NodeMetadata.GetOriginalDateTime(null);

    private InputNodeState state;
    public InputNodeState State
    {
        get => state;
        set
        {
            // Notifies only on a real change, so constructing with the default state sends
            // nothing, while any other initial state is reported during construction.
            if (state != value)
            {
                state = value;
                if (Source is IHandleStateChanges model)
                {
                    model.StateChanged(IsActive, Progress, State);
                }
            }
        }
    }

    public bool IsActive
    {
        get => _IsActive > 0;
        set
        {
            // Only the 0→1 and 1→0 transitions notify: setting true twice gives 1 then 2 with one
            // notification, then false and false give 1 then 0, notifying only at 0.
            var isDifferent = value && _IsActive == 0 || !value && _IsActive == 1;
            _IsActive += value ? 1 : -1;
            if (isDifferent && Source is IHandleStateChanges model)
            {
                model.StateChanged(IsActive, Progress, State);
            }
        }
    }

    private int progress;
    public int Progress
    {
        get => progress;
        set
        {
            if (progress != value)
            {
                progress = value;
                if (Source is IHandleStateChanges model)
                {
                    model.StateChanged(IsActive, Progress, State);
                }
            }
        }
    }

    protected bool Equals(BaseInputNodeData other)
    {
        // State, IsActive and Progress are left out, so a node keeps its identity while it runs.
        return Equals(Source, other.Source) &&
               string.Equals(PreviewImage, other.PreviewImage, StringComparison.Ordinal) &&
               string.Equals(Name, other.Name, StringComparison.Ordinal) &&
               ForceInputCodec == other.ForceInputCodec &&
               InputFrameRate.Equals(other.InputFrameRate) &&
               OutputTypes == other.OutputTypes &&
               Equals(NodeMetadata, other.NodeMetadata);
    }

    public override bool Equals(object obj)
    {
        return obj is not null &&
               (ReferenceEquals(this, obj) ||
                obj.GetType() == GetType() && Equals((INodeData)obj));
    }

    public override int GetHashCode()
    {
        // Hashes Name alone; because Name is part of Equals, equal nodes still get equal hashes.
        return Name?.GetHashCode(StringComparison.Ordinal) ?? 0;
    }

    public abstract bool Equals(INodeData other);
}
