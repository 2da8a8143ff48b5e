/*
 * Backs a dialog for choosing which subtitle stream an add-subtitle node reads from. The
 * constructor collects every stream input node under the file list whose output type equals
 * Subtitle and wraps them in a read-only collection. It then preselects the node's current stream
 * only when that stream is in the list.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs.Nodes;

public partial class AddSubtitleSettingsViewModel : DialogViewModel, INodeDialogViewModel
{
    [ObservableProperty]
    private StreamInputNode? _SelectedSubtitleStream;

    public AddSubtitleNode Node { get; }
    public IReadOnlyList<StreamInputNode> SubtitleStreamNodes { get; init; }

    INode INodeDialogViewModel.Node => Node;

    public AddSubtitleSettingsViewModel(AddSubtitleNode node,
        IMessenger messenger,
        IDispatcher dispatcher,
        IFileList fileList) : base(messenger, dispatcher)
    {
        Node = node ?? throw new ArgumentNullException(nameof(node));

        var subtitleStreamNodes = new List<StreamInputNode>();
        subtitleStreamNodes.AddRange(fileList.GetAllDescendants()
            .OfType<StreamInputNode>()
            .Where(x => x.OutputTypes == NodeDataTypes.Subtitle));

        SubtitleStreamNodes = new INPUT.Collections.ConcurrentCollection<StreamInputNode>(subtitleStreamNodes);

        // If the node's current stream is not among the found nodes, the selection stays null.
        if (SubtitleStreamNodes.Contains(node.SubtitleStreamNode))
        {
            SelectedSubtitleStream = node.SubtitleStreamNode;
        }
    }
}
