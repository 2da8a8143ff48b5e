/*
 * Visualization choice that builds VisualizeMacroblockTypesNodeData, carrying over the inherited
 * visualization flags.
 */
using System.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.MacroblockNodeData;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes.Macroblock
{
    [Description("Visualize Macroblock Types")]
    [Localization(LocalizationKey.MacroblockNode_VisualizeMacroblockTypes_Text)]
    public class VisualizeMacroblockTypesNode : VisualizeMacroblockNode
    {
        protected override INodeData CreateData()
        {
            // Each of the four flags has its current value copied into the data object's own
            // property at the moment the data is created.
            return new VisualizeMacroblockTypesNodeData(this)
            {
                IncludeColorizedRepresentation = this.IncludeColorizedRepresentation,
                IncludeForwardPredictedMotionVectorsOfPFrames = this.IncludeForwardPredictedMotionVectorsOfPFrames,
                IncludeForwardPredictedMotionVectorsOfBFrames = this.IncludeForwardPredictedMotionVectorsOfBFrames,
                IncludeBackwardPredictedMotionVectorsOfBFrames = this.IncludeBackwardPredictedMotionVectorsOfBFrames,
            };
        }
    }
}
