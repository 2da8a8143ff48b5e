/*
 * Extends the node-based file output dialog model with an IncludeSignaturePage option that starts
 * on, and switches on the inherited SupportsSignature flag; every constructor argument passes
 * unchanged to the base.
 */
using INPUT.Interfaces;
using INPUT.Lib.Arguments;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Properties;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.Generic;

namespace INPUT.ViewModels.Dialogs;

public partial class PdfFileNodeOutputViewModel : FileNodeOutputViewModel
{
    /// <summary>
    /// The toolkit generates an observable IncludeSignaturePage property from this field, so
    /// bindings should use that property.
    /// </summary>
    [ObservableProperty]
    bool _IncludeSignaturePage = true;

    public PdfFileNodeOutputViewModel( IDialogService dialogService, IMessenger messenger, IDispatcher dispatcher, ILocalizer stringLocalizer, IReadOnlyList<INodeData> nodes, NodeNameProcessor nameProcessor, DialogData dialogData ) : base( dialogService, messenger, dispatcher, stringLocalizer, nodes, nameProcessor, dialogData )
    {
        SupportsSignature = true;
    }
}
