/*
 * Builds a report file from workflow history events, optionally with a signature page, reporting
 * progress as an int.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using INPUT.ViewModels.Workflows;

namespace INPUT.Services.Workflows.History;

public interface IHistoryReportGenerator
{
    Task Build(IReadOnlyList<HistoryEvent> events, FileInfo file, bool includeSignaturePage, IProgress<int> progress);
}
