/*
 * Analysis choice that builds Remove4X4PredictionNodeData from itself. Its attributes supply the
 * display text, both plain and localized.
 */
using System.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.MacroblockNodeData;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes.Macroblock
{
    [Description("Remove 4 x 4 Prediction")]
    [Localization(LocalizationKey.MacroblockNode_Remove4x4Prediction_Text)]
    public class Remove4x4PredictionNode : MacroblockAnalysisNode
    {
        protected override INodeData CreateData()
        {
            return new Remove4X4PredictionNodeData(this);
        }
    }
}
