/*
 * Builds the per-node-type text blocks for a workflow history report as PDF text elements. Each
 * Describe overload reads one node's settings, formats them through localized strings, and returns
 * a PdfTextElement. Most overloads join lines into a single string that becomes the element. The
 * title and output overloads build an Inlines list so token-bearing text can be split into
 * separate inline elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using INPUT.Converters;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Pdf;
using INPUT.Properties;
using INPUT.ViewModels.Nodes.Macroblock;
using INPUT.ViewModels.Workflows;

namespace INPUT.Services.Workflows.History;

using Element = PdfElementBase;
using Node = ViewModels.Nodes.INode;

public partial class HistoryNodeDescriptor
{
    /// <summary>
    /// Emits four newline-separated lines, one for each lens correction value: K1, K2, crop factor
    /// and scale. Each value is substituted into its own localized template.
    /// </summary>
    private PdfTextElement Describe(ViewModels.Nodes.LensfunNode node)
    {
        return string.Join("\n", [
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_LensCorrection_K1_Text, node.K1),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_LensCorrection_K2_Text, node.K2),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_LensCorrection_CropFactor, node.CropFactor),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_LensCorrection_Scale, node.Scale)
        ]);
    }

    private PdfTextElement Describe(Remove4x4PredictionNode node)
    {
        // The four macroblock overloads describe a node only by its type's localized display name.
        // A missing name becomes an empty string, so the report still gets an element, just a
        // blank one.
        var description = node.GetType().GetLocalizedDisplayName(Loc);
        if (description is null) description = "";

        return description;
    }

    private PdfTextElement Describe(Remove8x8PredictionNode node)
    {
        var description = node.GetType().GetLocalizedDisplayName(Loc);
        if (description is null) description = "";

        return description;
    }

    private PdfTextElement Describe(VisualizeMacroblockTypesNode node)
    {
        var description = node.GetType().GetLocalizedDisplayName(Loc);
        if (description is null) description = "";

        return description;
    }

    private PdfTextElement Describe(VisualizeQuantizationParameterNode node)
    {
        var description = node.GetType().GetLocalizedDisplayName(Loc);
        if (description is null) description = "";

        return description;
    }

    private PdfTextElement Describe(ViewModels.Nodes.VideoTitleNode node)
    {
        // The six title settings go on one comma-separated line. Both colours are converted with
        // ToWindowsColor and passed to Color before formatting, and the position enum is shown by
        // its localized name.
        var props = string.Join(", ", [
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InsertTitles_Duration_Text, node.Duration),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InsertTitles_FontName_Text, node.FontName),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InsertTitles_FontSize_Text, node.FontSize),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InsertTitles_Foreground_Text, Color(node.Foreground.ToWindowsColor())),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InsertTitles_Background_Text, Color(node.Background.ToWindowsColor())),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InsertTitles_Position_Text, node.Position.GetLocalizedDisplayName(Loc))
        ]);
        // Drops any leading line breaks from each line of the title text, then indents that line's
        // content by eight spaces. With Multiline, ^ and $ match per line, so every non-empty line
        // is indented.
        var text = Regex.Replace(node.Text, @"^(?:\r\n|\r|\n)*(.+)$", new string(' ', 8) + "$1", RegexOptions.Multiline);

        // The settings line comes first, then a line break, then the indented title text. That
        // text is passed to InternalBuildTextElementsFromTokenString with "%" as the token marker,
        // which splits it into inline elements.
        return new PdfTextElement { Inlines = [props, Environment.NewLine, .. InternalBuildTextElementsFromTokenString(text, "%")] };
    }

    private PdfTextElement Describe(ViewModels.Nodes.WatermarkNode node)
    {
        // An unset watermark image is formatted as an empty string rather than null. The position
        // line reuses the title node's position template.
        return string.Join("\n", [
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_Watermark_Image_Text, node.Watermark ?? string.Empty),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_Watermark_Opacity_Text, node.Alpha),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_InsertTitles_Position_Text, node.Alignment.GetLocalizedDisplayName(Loc))
        ]);
    }

    private PdfTextElement Describe(ViewModels.Nodes.ConcatenateNode node)
    {
        // Both phrases are formatted with the invariant culture. The enabled/disabled word and the
        // hold/randomize word are looked up separately and placed into the outer localized
        // template.
        var maintainGapDateTime = string.Format(CultureInfo.InvariantCulture,
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_Concatenate_MaintainDateTime),
            Loc.GetString(node.MaintainGapDateTime ? LocalizationKey.Common_Enabled : LocalizationKey.Common_Disabled));
        var holdGapFrames = string.Format(CultureInfo.InvariantCulture,
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_Concatenate_FillMode),
            Loc.GetString(node.HoldGapFrames ? LocalizationKey.WorkflowHistory_Report_Concatenate_Mode_Hold : LocalizationKey.WorkflowHistory_Report_Concatenate_Mode_Randomize));

        // The fill-mode line is only reported when gap date/time is maintained. For example,
        // MaintainGapDateTime true with HoldGapFrames false gives two lines, the second naming the
        // randomize mode. With MaintainGapDateTime false, only the first line is returned and
        // HoldGapFrames is not shown.
        return node.MaintainGapDateTime
            ? string.Join("\n", maintainGapDateTime, holdGapFrames)
            : maintainGapDateTime;
    }

    private PdfTextElement Describe(ViewModels.Nodes.CustomNode node)
    {
        // These node types contribute an empty element, so they take up a place in the report
        // without any settings text.
        return new();
    }
    private PdfTextElement Describe(ViewModels.Nodes.DeinterlaceNode node)
    {
        return new();
    }
    private PdfTextElement Describe(ViewModels.Nodes.MergeStreamsNode node)
    {
        return new();
    }
    private PdfTextElement Describe(ViewModels.Nodes.RawArgumentsNode node)
    {
        return new();
    }
    private PdfTextElement Describe(ViewModels.Nodes.StabilizeNode node)
    {
        return new();
    }
    private PdfTextElement Describe(ViewModels.Nodes.IOutputNode node)
    {
        // Picks the description by the runtime type of the node's data. FFmpeg and frame-average
        // outputs get their parts joined with commas, and any other data type yields an empty
        // string.
        var rec = node.GetData() switch
        {
            FfmpegOutputNodeData self => string.Join(", ", DescribeFfmpegOutputNode(self)),
            FrameAverageOutputNodeData self => string.Join(", ", DescribeFrameAverageOutputNode(self)),
            _ => string.Empty
        };
        var format = string.Format(CultureInfo.InvariantCulture,
                                   Loc.GetString(LocalizationKey.WorkflowHistory_Report_Output_Text),
                                   Loc.GetString(LocalizationKey.WorkflowHistory_Report_Output_Header),
                                   Loc.GetString(LocalizationKey.WorkflowHistory_Report_Output_Path),
                                   Loc.GetString(LocalizationKey.WorkflowHistory_Report_Output_Encoder),
                                   Loc.GetString(LocalizationKey.WorkflowHistory_Report_Output_Format),
                                   Loc.GetString(LocalizationKey.WorkflowHistory_Report_Output_Parameters),
                                   Loc.GetString(LocalizationKey.WorkflowHistory_Report_Output_ArgumentsHeader, Loc.GetString(LocalizationKey.WorkflowHistory_Report_Output_Header)));
        // The summary line is followed by a line break and a localized "Path: " label. The output
        // path is then split on "%" tokens, and a null node or path falls back to an empty path.
        PdfTextElement branchResult = new()
        {
            Inlines =
            [
                string.Join(", ", rec),
                Environment.NewLine,
                Loc.GetString(LocalizationKey.WorkflowHistory_Report_Path_Text) + ": ",
                .. InternalBuildTextElementsFromTokenString(node?.OutputPath ?? string.Empty, "%")
            ]
        };

        return branchResult;
    }

    private PdfTextElement Describe(ViewModels.Nodes.ExtractFramesNode node)
    {
        // Lines is a local iterator that is consumed by string.Join, so each optional line appears
        // only when its value is present.
        return string.Join("\n", Lines());

        IEnumerable<string> Lines()
        {
            const LocalizationKey localizationKey = LocalizationKey.WorkflowHistory_Report_ExtractFrames_Text;

            yield return Loc.GetString(localizationKey, node.FrameType.GetLocalizedDisplayName(Loc));

            // A null EveryNthFrame skips this line. When a value is set, for example 5, it is
            // written as "5" using the invariant culture.
            if (node.EveryNthFrame is { } nth)
            {
                yield return Loc.GetString(LocalizationKey.WorkflowHistory_Report_ExtractFrames_EveryNth_Text, nth.ToString(CultureInfo.InvariantCulture));
            }

            // A null MaximumFrames likewise omits the maximum line. So the result holds one to
            // three lines, and the frame type line is always first.
            if (node.MaximumFrames is { } count)
                yield return Loc.GetString(LocalizationKey.WorkflowHistory_Report_ExtractFrames_Maximum_Text, count.ToString(CultureInfo.InvariantCulture));
        }
    }
}
