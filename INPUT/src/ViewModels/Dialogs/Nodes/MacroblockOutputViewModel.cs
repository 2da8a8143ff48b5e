/*
 * Output selection dialog that also offers four macroblock analysis nodes and limits the file
 * dialog to ASF. Analyzer reads from and writes into the Analyzers list, so the list and the
 * selection share one instance.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ViewModels.Nodes.Macroblock;
using INPUT.Interfaces;
using INPUT.Models;
using INPUT.Services.Workflows;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs.Nodes;

public class MacroblockOutputViewModel : OutputSelectionViewModel
{
    private MacroblockAnalysisNode? _Analyzer;

    public IReadOnlyList<MacroblockAnalysisNode> Analyzers => _Analyzers;

    public MacroblockAnalysisNode Analyzer
    {
        // Reports the first entry, Remove4x4PredictionNode, until a node has been set or after
        // null is set.
        get => _Analyzer ?? _Analyzers[0];
        set => SetProperty(_Analyzer, value, SetAnalyzer);
    }

    private readonly ObservableCollection<MacroblockAnalysisNode> _Analyzers =
    [
        new Remove4x4PredictionNode(),
        new Remove8x8PredictionNode(),
        new VisualizeMacroblockTypesNode(),
        new VisualizeQuantizationParameterNode()
    ];

    public MacroblockOutputViewModel(IDialogService dialogService,
                                     IFeatureToggle featureToggle,
                                     IWriteableOptions<WorkflowOptions> settings,
                                     IMessenger messenger,
                                     IDispatcher dispatcher)
        : base(dialogService, featureToggle, settings, messenger, dispatcher)
    {
        DialogData = new DialogData([])
        {
            Filters =
            [
                ("ASF", "asf")
            ]
        };
    }
    
    private void SetAnalyzer(MacroblockAnalysisNode n)
    {
        for (var i = 0; i < _Analyzers.Count; i++)
        {
            // Matching is by runtime type, so the given instance replaces the entry of its own
            // class; null matches no entry.
            if (_Analyzers[i].GetType() != n?.GetType())
            {
                continue;
            }
            
            _Analyzers[i] = n;

            break;
        }

        _Analyzer = n;
    }
}
