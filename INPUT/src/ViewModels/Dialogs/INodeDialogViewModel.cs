/*
 * Marks a dialog view model that is bound to a single node.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs;

internal interface INodeDialogViewModel
{
    public INode Node { get; }
}
