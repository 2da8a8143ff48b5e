/*
 * An input node for an embedded file attachment, with a name that can be edited and an optional
 * file path. Its localization attribute supplies the label shown in settings.
 */
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using SysPoint = System.Windows.Point;

namespace INPUT.ViewModels.Nodes;

[Localization(LocalizationKey.Settings_FileInputNode_EmbeddedFile_Text)]
public interface IPdfAttachment : IInputNode
{
    public string Name { get; set; }
    public string? FilePath { get; }
}
