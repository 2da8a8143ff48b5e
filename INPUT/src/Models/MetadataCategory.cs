/*
 * Describes a metadata field and flags for its filtering, editing and selection.
 */
namespace INPUT.Models;
public class MetadataCategory
{
    public MetadataCategory(string displayName, string metadataKey = null)
    {
        DisplayName = displayName;
        // Without a key, the display name doubles as the metadata key.
        MetadataKey = metadataKey ?? displayName;
    }

    public string MetadataKey { get; }

    public string DisplayName { get; }

    public bool IsFilterable { get; init; } = true;

    public bool AllowEditing { get; init; } = true;

    public bool IsSelectable { get; set; } = true;

    public bool CanDelete { get; set; } = true;

    public EditorType Editor { get; init; }

    /// <summary>
    /// Unlike the other flags, this defaults to false.
    /// </summary>
    public bool IsIncluded { get; init; }
}
