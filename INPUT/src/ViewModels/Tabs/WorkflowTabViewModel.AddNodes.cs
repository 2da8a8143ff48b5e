/*
 * Updates a workflow tab's diagram: it rewires workflow nodes to shared input nodes from the file
 * list, and it adds nodes only after licence or output-format checks pass. The refresh rebuilds
 * the links between input nodes and the nodes that use them, then removes the workflow's own
 * copies of those inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Extensions;
using INPUT.Licensing;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.DependencyInjection;
using INPUT.Lib.NodeData;

namespace INPUT.ViewModels.Tabs
{
    public partial class WorkflowTabViewModel
    {
        private void RefreshDiagramWithGlobalInputNodes(WorkflowViewModel workflow)
        {
            // Lookup of shared input nodes keyed by Id, used to find the instance that replaces
            // each matching input.
            Dictionary<Guid, IInputNode> inputNodes = _FileList
                .GetAllInputNodes()
                .Distinct()
                .ToDictionary(x => x.Id);

            // Output links are cleared first so the loop below rebuilds them from scratch and a
            // repeated refresh does not add duplicate links.
            inputNodes.Values.ForEach(kv =>
            {
                if (kv is not IHaveOutputNodes hasOutputNodes) return;
                if (hasOutputNodes.Outputs is not { } outputs) return;
                outputs.Clear();
            });

            for (var i = 0; i < workflow.Nodes.Count; ++i)
            {
                INode node = workflow.Nodes[i];
                if (node is not IHaveInputNodes hasInputNodes || hasInputNodes.Inputs is not { Count: > 0 }) continue;

                for (var j = 0; j < hasInputNodes.Inputs.Count; ++j)
                {
                    if (hasInputNodes.Inputs[j] is not IInputNode input) continue;
                    if (!inputNodes.TryGetValue(input.Id, out IInputNode? replacement)) continue;

                    hasInputNodes.Inputs[j] = replacement;

                    // Creates the output list on first use, then records the consuming node on the
                    // shared input.
                    var outputs = (IHaveOutputNodes)replacement;
                    (outputs.Outputs ??= []).Add(node);
                }
            }

            // Runs after rewiring: any workflow node whose Id matches a shared input is now a
            // duplicate, since every reference points at the shared instance.
            workflow.Nodes.RemoveWhere(i =>
                i is IInputNode node &&
                inputNodes.ContainsKey(node.Id)
            );
        }

        internal async Task AddNodeAsync(Type nodeType)
        {
            // A blocked node type shows the unlicensed-feature message and adds nothing.
            if (IsAddAdvancedNodesDisabled || !_FeatureToggle.IsNodeTypeEnabled(nodeType))
            {
                await _FeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature.AdvancedNodes);
                return;
            }

            OnAddNode(nodeType);
        }

        internal async Task AddOutputNodeFormatAsCellebriteUFDR(OutputCodec outputCodec)
        {
            // When output formats are unavailable, no node is added.
            var outputFormatsEnabled = await OutputFormatsAreEnabled();
            if (outputFormatsEnabled is false)
            {
                return;
            }

            await AddOutputNode(ActivatorUtilities.CreateInstance<CellebriteUFDROutputNode>(_ServiceProvider), outputCodec);
        }

        internal async Task AddOutputNodeFormatAsFfmpeg(OutputCodec outputCodec)
        {
            var outputFormatsEnabled = await OutputFormatsAreEnabled();
            if (outputFormatsEnabled is false)
            {
                return;
            }

            await AddOutputNode(new FfmpegOutputNode(_DialogService, _StringLocalizer, _Settings), outputCodec);
        }
    }
}
