/*
 * Record carrying one MultipleUndoPointEx; records compare instances by value.
 */
using INPUT.Views.Tabs.Tools;

namespace INPUT.Messages;

internal record NarrativeReportPushUndoMessage(MultipleUndoPointEx UndoPoint);
