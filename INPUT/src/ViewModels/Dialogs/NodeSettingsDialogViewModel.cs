/*
 * Backs a node settings dialog and adds only an observable Node property, which the constructor
 * leaves null.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs;

public partial class NodeSettingsDialogViewModel : DialogViewModel, INodeDialogViewModel
{
    [ObservableProperty]
    private INPUT.ViewModels.Nodes.INode _Node;

    public NodeSettingsDialogViewModel(IMessenger messenger, IDispatcher dispatcher) : base(messenger, dispatcher)
    {
    }
}
