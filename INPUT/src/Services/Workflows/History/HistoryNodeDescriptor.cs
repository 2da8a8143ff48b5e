/*
 * Turns a workflow node into a PDF text fragment for a history report, pairing the node's name
 * with a localized description of its settings. AsElement builds the fragment and asks Description
 * for the settings text. Description uses dynamic dispatch to pick the private Describe overload
 * that matches the node's runtime type. Each overload formats values through the localizer and the
 * small Point, Size and Color helpers, joining them with ValueSeparator.
 */
using INPUT.Lib;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using INPUT.Localization;
using INPUT.Pdf;
using INPUT.Properties;
using INPUT.ViewModels;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Nodes;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Extensions.Options;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using Telerik.Windows.Documents.Spreadsheet.Expressions.Functions;
using CropNode = INPUT.ViewModels.Nodes.CropNode;
using INode = INPUT.ViewModels.Nodes.INode;

namespace INPUT.Services.Workflows.History
{
    public partial class HistoryNodeDescriptor
    {
        /// <summary>
        /// Joins the values inside one description and also separates the node name from its
        /// description in AsElement.
        /// </summary>
        private const string ValueSeparator = "; ";

        public HistoryNodeDescriptor(
            ILocalizer localizer,
            IOptionsMonitor<GeneralAppSettings> appSettings
            )
        {
            Loc = localizer;
            AppSettings = appSettings;
        }

        ILocalizer Loc { get; }
        IOptionsMonitor<GeneralAppSettings> AppSettings { get; }

        /// <summary>
        /// The name run always appears. The separator and description are added only when at least
        /// one description inline has non-empty text, so an empty description leaves no trailing ";
        /// ".
        /// </summary>
        public PdfTextElement AsElement(INode node)
        {
            PdfParagraphElement fragment = new(Name(node), PdfFontStyle.Label);
            PdfTextElement description = Description(node);
            if (description.Inlines.Any(x => !string.IsNullOrEmpty(x.Text)))
            {
                fragment.Inlines.Add(ValueSeparator);
                fragment.Inlines.Add(description);
            }
            return fragment;

            // Output nodes show their own Name, while every other node shows its display name.
            string Name(INode s) => s is IOutputNode outputNode ? outputNode.Name : s.GetDisplayName();
        }

        public PdfTextElement Description(INode node)
        {
            try
            {
                // The dynamic cast makes overload resolution happen at run time against the node's
                // concrete type. A node type with no matching Describe overload throws
                // RuntimeBinderException.
                return Describe((dynamic)node);
            }
            catch (RuntimeBinderException)
            {
                // When a debugger is attached, execution stops here first so an unsupported node
                // type is noticed. The exception is then rethrown either way.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                throw;
            }
        }

        string Point(string x, string y) => Loc.GetString(LocalizationKey.WorkflowHistory_Report_Position_Text, x, y);

        /// <summary>
        /// The invariant culture keeps the colour text the same under every UI culture.
        /// </summary>
        string Color(System.Windows.Media.Color color) => color.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// A null size passes null width and height to the format string instead of throwing.
        /// </summary>
        string Size(FfmpegSize? size) => Loc.GetString(LocalizationKey.WorkflowHistory_Report_Size_Text, size?.Width, size?.Height);

        PdfTextElement Describe(BlurNode node) =>
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_BlurRadius_Text, node.Blur);

        /// <summary>
        /// For example, position text and size text become "position; size" as a single run.
        /// </summary>
        PdfTextElement Describe(CropNode node) => string.Join(ValueSeparator, [Point(node.X, node.Y), Size(node.Size)]);

        PdfTextElement Describe(PadNode node) => string.Join(ValueSeparator, [Point(node.X, node.Y), Size(node.Size)]);


        PdfTextElement Describe(ResizeNode node) => string.Join(ValueSeparator, [Size(node.Size), node.InterpolationMethod.GetLocalizedDisplayName(Loc)]);

        PdfTextElement Describe(RotateNode node)
        {
            // Only a horizontal flip on its own or a vertical flip on its own gets a specific
            // text. Any other combination of the two flags falls through to the "none" text.
            string FlipAsString(RotateNode flipType) => (flipType.HorizontalFlip, flipType.VerticalFlip) switch
            {
                (true, false) => Loc.GetString(LocalizationKey.WorkflowHistory_Report_FlipRotate_Horizontal_Text),
                (false, true) => Loc.GetString(LocalizationKey.WorkflowHistory_Report_FlipRotate_Vertical_Text),
                _ => Loc.GetString(LocalizationKey.WorkflowHistory_Report_FlipRotate_None_Text),
            };

            // The angle is written with the invariant culture, so the decimal separator does not
            // depend on the locale.
            return string.Join(ValueSeparator, [node.RotateAngle.ToString(CultureInfo.InvariantCulture), FlipAsString(node)]);
        }

        PdfTextElement Describe(LevelsAdjustmentNode node) => string.Join(ValueSeparator,
        [
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_LevelsMin_Text, node.Range.Min),
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_LevelsMax_Text, node.Range.Max)
        ]);

        PdfTextElement Describe(GenerateOnScreenTextNode node)
        {
            // Each CRLF becomes eight spaces, which keeps a multi-line label on one report line.
            string line = Regex.Replace(node.LabelOptions.Text, @"\r\n", new string(' ', 8), RegexOptions.Multiline);
            // The five token user strings are concatenated with every "[" removed. The result is
            // handed to the token parser together with the label line.
            string text = string.Format(
                CultureInfo.InvariantCulture,
                "{0}{1}{2}{3}{4}",
                GenerateOnScreenTextNodeData.FrameNumberUserString.Replace("[", "", StringComparison.Ordinal),
                GenerateOnScreenTextNodeData.CounterUserString.Replace("[", "", StringComparison.Ordinal),
                GenerateOnScreenTextNodeData.PictureTypeUserString.Replace("[", "", StringComparison.Ordinal),
                GenerateOnScreenTextNodeData.RunningTimeUserString.Replace("[", "", StringComparison.Ordinal),
                GenerateOnScreenTextNodeData.TimeStampUserString.Replace("[", "", StringComparison.Ordinal));

            // Width and height are turned into invariant strings and wrapped in an FfmpegSize, so
            // they are formatted by the same Size helper that crop, pad and resize use.
            string label = string.Join(ValueSeparator,
            [
                Loc.GetString(LocalizationKey.WorkflowHistory_Report_AddText_Size_Text, node.LabelOptions.FontSize),
                Loc.GetString(LocalizationKey.WorkflowHistory_Report_AddText_Font_Text, node.LabelOptions.FontName),
                Size(new FfmpegSize(node.LabelOptions.Width.ToString(CultureInfo.InvariantCulture), node.LabelOptions.Height.ToString(CultureInfo.InvariantCulture))),
                Loc.GetString(LocalizationKey.WorkflowHistory_Report_AddText_Foreground_Text, Color(node.LabelOptions.Foreground)),
                Loc.GetString(LocalizationKey.WorkflowHistory_Report_AddText_Background_Text, Color(node.LabelOptions.Background)),
            ]);

            // The runs are ordered as the label summary, a line break, and then the runs built from
            // the text's tokens.
            PdfTextElement report = new() { Inlines = new PdfTextRun[] { label, Environment.NewLine }.Concat(InternalBuildTextElementsFromTokenString(line, text)).ToList() };
            return report;
        }

        PdfTextElement Describe(DecimateNode node) => Loc.GetString(LocalizationKey.WorkflowHistory_Report_Decimate_Threshold_Text, node.Threshold.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// This reads the display name of the CanvasEditorNode type itself, not the runtime type of
        /// the node being described.
        /// </summary>
        string GetTypeText() => typeof(CanvasEditorNode).GetLocalizedDisplayName(Loc);

        PdfTextElement Describe(CanvasEditorNode node) => string.Join(ValueSeparator,
        [
            Loc.GetString(LocalizationKey.WorkflowHistory_Report_CanvasEditorNode_Type_Text),
            GetTypeText(),
        ]);

        /// <summary>
        /// A missing display name falls back to an empty string, and AsElement then shows the node
        /// name alone.
        /// </summary>
        PdfTextElement Describe(AddSubtitleNode node) => node.GetType().GetLocalizedDisplayName(Loc) ?? "";

        PdfTextElement Describe(AudioSpectrumNode node)
        {
            AudioSpectrumNodeData data = node.GetData() as AudioSpectrumNodeData;
            // When the node's data is not AudioSpectrumNodeData, an empty element is returned, so
            // no description follows the name.
            return data is not null ?
                string.Join(ValueSeparator,
                [
                    Loc.GetString(LocalizationKey.WorkflowHistory_Report_Audio_Visualization_Text, data.Visualization.GetType().GetLocalizedDisplayName(Loc) ?? ""),
                ]) :
                new PdfTextElement();
        }

    }
}
