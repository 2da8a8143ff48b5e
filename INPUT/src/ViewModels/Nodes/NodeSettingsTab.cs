/*
 * Tabs of the node settings panel, with None as the default.
 */
namespace INPUT.ViewModels.Nodes;

public enum NodeSettingsTab
{
    None,
    General,
    Metadata,
    Location,
    Tags,
    Certificates,
}
