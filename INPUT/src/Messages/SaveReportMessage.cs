using INPUT.Lib.Messages;
using INPUT.ViewModels.Nodes;

namespace INPUT.Messages;

/// <summary>
/// Deferrable message requesting that a <see cref="NarrativeReportNode"/> be saved
/// </summary>
/// <param name="ReportNode">The node</param>
public record SaveReportMessage(NarrativeReportNode ReportNode) : DeferrableMessage;
