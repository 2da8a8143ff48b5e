/*
 * Analysis choice that builds Remove8x8PredictionNodeData from itself. It is the default Analyzer
 * of a macroblock output node.
 */
using System.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.MacroblockNodeData;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes.Macroblock
{
    [Description("Remove 8 x 8 Prediction")]
    [Localization(LocalizationKey.MacroblockNode_Remove8x8Prediction_Text)]
    public class Remove8x8PredictionNode : MacroblockAnalysisNode
    {
        protected override INodeData CreateData()
        {
            return new Remove8x8PredictionNodeData(this);
        }
    }
}
