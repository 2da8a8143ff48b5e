/*
 * Deferrable message carrying the narrative report node that a report is requested for.
 */
using INPUT.Lib.Messages;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.NarrativeReport;

public record RequestReportMessage(NarrativeReportNode Node) : DeferrableMessage;
