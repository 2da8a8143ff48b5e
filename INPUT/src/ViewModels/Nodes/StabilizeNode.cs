/*
 * Holds two integer stabilization settings, Shakiness and Smoothing, which are stored in JSON
 * under their own names. The user edits them in a settings dialog, and CreateData packs them with
 * the node's output types into a StabilizeNodeData.
 */
using System.ComponentModel;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs.Nodes;
using INPUT.Views;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.Stabilize)]
[Description("Stabilize")]
[Localization.Localization(LocalizationKey.MiddleNode_Stabilize_Text)]
public class StabilizeNode : BaseNode
{
    [JsonProperty(PropertyName = nameof(Shakiness))]
    public int Shakiness { get; set; } = 5;

    [JsonProperty(PropertyName = nameof(Smoothing))]
    public int Smoothing { get; set; } = 10;

    public override bool ShowSettings => true;

    protected override async Task OnShowSettings()
    {
        Locator.GetRequiredServices(out IDialogService dialogService, out StabilizeSettingsViewModel stabilizeSettingsModel);

        stabilizeSettingsModel.Node = this;
        // The dialog model holds the values as text, so the current integers are formatted into
        // strings before the dialog opens.
        stabilizeSettingsModel.Shakiness = $"{Shakiness}";
        stabilizeSettingsModel.Smoothing = $"{Smoothing}";

        // If the dialog returns false, both settings keep their previous values.
        if (!await dialogService.ShowDialog(stabilizeSettingsModel).ConfigureAwait(continueOnCapturedContext: false))
        {
            return;
        }

        // Each field is parsed on its own. An entry that is not an integer, such as "abc", leaves
        // that setting at its old value, for example Shakiness stays 5, and the other field can
        // still be applied.
        if (int.TryParse(stabilizeSettingsModel.Shakiness, out var result))
        {
            Shakiness = result;
        }

        if (int.TryParse(stabilizeSettingsModel.Smoothing, out var result2))
        {
            Smoothing = result2;
        }
    }

    protected override INodeData CreateData()
    {
        return new StabilizeNodeData(this, Shakiness, Smoothing, OutputTypes);
    }
}
