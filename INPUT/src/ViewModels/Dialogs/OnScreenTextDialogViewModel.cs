/*
 * Holds the label options and the target node for an on-screen text dialog. Both are observable
 * properties, so bound views receive change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;

namespace INPUT.ViewModels.Dialogs;

public partial class OnScreenTextDialogViewModel(IMessenger messenger, IDispatcher dispatcher)
    : DialogViewModel(messenger, dispatcher),
        INodeDialogViewModel
{
    [ObservableProperty]
    public partial LabelOptions LabelOptions { get; set; }

    [ObservableProperty]
    public partial INode Node { get; set; }
}
