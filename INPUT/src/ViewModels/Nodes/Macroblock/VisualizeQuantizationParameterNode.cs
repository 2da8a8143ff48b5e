/*
 * Visualization choice that builds VisualizeQuantizationParameterNodeData, carrying over the
 * inherited visualization flags.
 */
using System.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.MacroblockNodeData;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes.Macroblock
{
    [Description("Visualize Quantization Parameter")]
    [Localization(LocalizationKey.MacroblockNode_VisualizeQuantizationParameter_Text)]
    public class VisualizeQuantizationParameterNode : VisualizeMacroblockNode
    {
        protected override INodeData CreateData()
        {
            // Each of the four flags has its current value copied into the new data object's
            // matching property when the data is created.
            return new VisualizeQuantizationParameterNodeData(this)
            {
                IncludeColorizedRepresentation = this.IncludeColorizedRepresentation,
                IncludeForwardPredictedMotionVectorsOfPFrames = this.IncludeForwardPredictedMotionVectorsOfPFrames,
                IncludeForwardPredictedMotionVectorsOfBFrames = this.IncludeForwardPredictedMotionVectorsOfBFrames,
                IncludeBackwardPredictedMotionVectorsOfBFrames = this.IncludeBackwardPredictedMotionVectorsOfBFrames,
            };
        }
    }
}
