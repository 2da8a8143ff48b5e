/*
 * Builds the localized lines that describe output-node settings in a workflow history report, one
 * string per setting. Each method is a lazy iterator: nothing is formatted until the caller
 * enumerates it. Optional settings that are unset or empty are skipped, while fixed flags such as
 * the pixel format are reported every time.
 */
using System.Collections.Generic;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.Macroblock;

namespace INPUT.Services.Workflows.History {
    /// <summary>Describes a node in a workflow history report.</summary>
    public partial class HistoryNodeDescriptor {
        public IEnumerable<string> DescribeFfmpegOutputNode(INPUT.Lib.NodeData.FfmpegOutputNodeData outputNodeData) {
            // An unset TranscodeVideo yields no line at all rather than a line with an empty
            // value.
            if (outputNodeData.TranscodeVideo.HasValue) {
                yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_TranscodeVideo_Text, outputNodeData.TranscodeVideo);
            }

            yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_H264ForceEvenSize_Text, outputNodeData.H264ForceEvenSize);

            yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_PixelFormat_Text, outputNodeData.PixelFormat);

            // Null and empty frame-rate strings are both treated as not set.
            if (!string.IsNullOrEmpty(outputNodeData.FrameRate)) {
                yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_FrameRate_Text, outputNodeData.FrameRate);
            }

            if (!string.IsNullOrEmpty(outputNodeData.InputFrameRate)) {
                yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_InputFrameRate_Text, outputNodeData.InputFrameRate);
            }

            if (outputNodeData.GopInterval.HasValue) {
                yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_GopInterval_Text, outputNodeData.GopInterval);
            }

            yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_IgnoreDeltaFrames_Text, outputNodeData.IgnoreDeltaFrames);
        }

        public IEnumerable<string> DescribeFrameAverageOutputNode(INPUT.Lib.NodeData.FrameAverageOutputNodeData nodeData) {
            yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_AlignImages_Text, nodeData.AlignImages);
        }

        /// <summary>
        /// The node's kind comes from the view model, but the performance flag and input frame rate
        /// come from the separate data object, so both arguments must describe the same node.
        /// </summary>
        public IEnumerable<string> DescribeOutputNode(INPUT.ViewModels.Nodes.IOutputNode outputNode, INPUT.Lib.NodeData.FfmpegOutputNodeData localNodeData) {
            if (localNodeData.IsBestPerformance) {
                yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_IsBestPerformance_Text);
            }

            // Only these two node types carry IsBestQuality, so any other IOutputNode never
            // produces a quality line.
            if ((outputNode is INPUT.ViewModels.Nodes.StandardOutputNode localNode2 && localNode2.IsBestQuality)
                || (outputNode is INPUT.ViewModels.Nodes.Macroblock.MacroblockOutputNode localNode3 && localNode3.IsBestQuality)) {
                yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_IsBestQuality_Text);
            }

            if (!string.IsNullOrEmpty(localNodeData.InputFrameRate)) {
                yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_InputFrameRate_Text, localNodeData.InputFrameRate);
            }
        }

        /// <summary>
        /// Yields nothing for nodes that are not macroblock outputs, so it can be called with any
        /// output node.
        /// </summary>
        public IEnumerable<string> DescribeMacroblockOutputNode(INPUT.ViewModels.Nodes.IOutputNode localNode) {
            if (localNode is MacroblockOutputNode localNode2) {
                // A null localized name becomes an empty string, so the line is still emitted.
                yield return this.Loc.GetString(LocalizationKey.WorkflowHistory_Report_LocalAnalyzer_Text, localNode2.Analyzer.GetType().GetLocalizedDisplayName(this.Loc) ?? "");
            }
        }
    }
}
