namespace INPUT.Lib.NodeData;

/// <summary>
/// None is the default (0); BeingInterrogated means the node is still being loaded.
/// </summary>
public enum InputNodeState
{
    None,

    /// <summary>
    /// File is unusable
    /// </summary>
    FailedToLoad,

    BeingInterrogated,

    /// <summary>
    /// Input Folder Requiring Processed Children
    /// </summary>
    ChildBeingInterrogated,

    /// <summary>
    /// Marks interrogation of auxiliary data.
    /// </summary>
    AuxiliaryInterrogation,

    Minimal,

    Disabled,

    Edit,

    Deactivated,
    Synced,
    SyncedParent,
    SyncedSibling,
    Complete,
    Failed
}
