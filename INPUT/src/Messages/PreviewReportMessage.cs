using INPUT.Lib.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;

namespace INPUT.Messages;

/// <summary>
/// Message requesting to preview a report.
/// </summary>
/// <param name="Node">The node containing the report to preview.</param>
/// <param name="PdfInfo">The PDF generation info.</param>
public record PreviewReportMessage(NarrativeReportNode Node, PdfGenerationInfo PdfInfo) : DeferrableMessage;
