/*
 * Adds filter and output nodes to the selected workflow. Each entry point first checks licensing
 * or whether output formats are enabled. It then builds a node, either through the service
 * provider or directly. Output nodes go to AddOutputNode, which checks OutputFormatsAreEnabled
 * again, applies an optional codec, appends the node and opens its settings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Common.Licensing;
using INPUT.Licensing;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.Macroblock;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel;
using INPUT.Lib.NodeData;
using OutputNode = INPUT.ViewModels.Nodes.OutputNode;

namespace INPUT.ViewModels.Tabs
{
    public partial class WorkflowTabViewModel :
        ObservableRecipient,
        IDiagramDataSource,
        INotifyPropertyChanged,
        IRecipient<WorkflowsLoadedMessage>,
        IRecipient<DuplicateNodeMessage>,
        IRecipient<ProjectLoadedMessage>,
        IRecipient<LoadWorkflowMessage>,
        IRecipient<WorkflowPathsDroppedMessage>,
        IRecipient<InputRemovedMessage>,
        IRecipient<SaveAsWorkflowMessage>
    {
        internal async Task OnAddLicensedNode(Type nodeType)
        {
            // The AdvancedNodes license message is shown whenever filter nodes are disabled, even
            // if this node type itself is enabled.
            if (!IsAddFilterNodesDisabled
                && _FeatureToggle.IsNodeTypeEnabled(nodeType))
                OnAddNode(nodeType);
            else
                await _FeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature.AdvancedNodes);
        }

        internal async Task OnAddOutputNode(OutputCodec outputCodec)
        {
            if (!await OutputFormatsAreEnabled())
                return;

            // ActivatorUtilities fills the constructor's service parameters from _ServiceProvider.
            OutputNode outputNode = ActivatorUtilities.CreateInstance<StandardOutputNode>(_ServiceProvider);

            await AddOutputNode(outputNode, outputCodec);
        }

        async Task AddOutputNode<TNode>(TNode outputNode, OutputCodec? outputCodec)
            where TNode : OutputNode
        {
            if (!await OutputFormatsAreEnabled())
                return;

            // A null codec, which the hash nodes pass, leaves the node's codec and defaults as
            // constructed; otherwise SetDefaultValues runs after the codec is assigned.
            if (outputCodec != default)
            {
                outputNode.OutputCodec = outputCodec.Value;
                outputNode.SetDefaultValues();
            }

            // With no selected workflow the node is added nowhere, but its settings are still
            // shown.
            SelectedWorkflow?.Nodes.Add(outputNode);

            await outputNode.ShowSettings();
        }

        internal async Task OnAddVideoQuality()
        {
            // This path is gated by IsOutputFormatDisabled and the AdvancedOutputs feature;
            // AddOutputNode then also checks OutputFormatsAreEnabled.
            if (IsOutputFormatDisabled || !_FeatureToggle.IsFeatureEnabled(LicenseFeature.AdvancedOutputs))
            {
                await _FeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature.AdvancedOutputs).ConfigureAwait(false);
            }
            else
            {
                var node = ActivatorUtilities.CreateInstance<MacroblockOutputNode>(_ServiceProvider);

                // The video quality node is always given the Mp4 codec.
                await AddOutputNode(node, OutputCodec.Mp4);
            }
        }

        async Task OnHashMd5()
        {
            if (!await OutputFormatsAreEnabled())
                return;

            // Built directly from the dialog service, localizer and settings rather than through
            // the service provider.
            var node = new FrameMd5OutputNode(_DialogService, _StringLocalizer, _Settings);

            await AddOutputNode(node, default);
        }

        async Task OnHashJobMd5()
        {
            if (!await OutputFormatsAreEnabled())
                return;

            var node = new FrameAverageOutputNode(_DialogService, _StringLocalizer, _Settings);

            await AddOutputNode(node, default);
        }
    }
}
