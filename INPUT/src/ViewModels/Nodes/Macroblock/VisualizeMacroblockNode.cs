/*
 * Shared base for the macroblock visualization nodes. It holds four flags, all on by default, that
 * select the colorized view and which P- and B-frame motion vectors to include.
 */
using Newtonsoft.Json;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes.Macroblock
{
    public abstract class VisualizeMacroblockNode : MacroblockAnalysisNode
    {
        [JsonProperty("IncludeColorizedRepresentation")]
        [Localization(LocalizationKey.MacroblockNode_Setting_IncludeColorizedRepresentation_Text)]
        public bool IncludeColorizedRepresentation { get; set; } = true;

        /// <summary>
        /// The JSON keys spell "of" in lowercase while the property names use "Of". Saved workflows
        /// bind by key string, so changing a key drops previously stored values.
        /// </summary>
        [JsonProperty("IncludeForwardPredictedMotionVectorsofPFrames")]
        [Localization(LocalizationKey.MacroblockNode_Setting_IncludeForwardPredictedPFrames_Text)]
        public bool IncludeForwardPredictedMotionVectorsOfPFrames{ get; set; } = true;

        [JsonProperty("IncludeForwardPredictedMotionVectorsofBFrames")]
        [Localization(LocalizationKey.MacroblockNode_Setting_IncludeForwardPredictedBFrames_Text)]
        public bool IncludeForwardPredictedMotionVectorsOfBFrames { get; set; } = true;

        [JsonProperty("IncludeBackwardPredictedMotionVectorsofBFrames")]
        [Localization(LocalizationKey.MacroblockNode_Setting_IncludeBackwardPredictedBFrames_Text)]
        public bool IncludeBackwardPredictedMotionVectorsOfBFrames { get; set; } = true;
    }
}
