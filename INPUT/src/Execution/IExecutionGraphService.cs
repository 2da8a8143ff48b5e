/*
 * Runs output nodes and returns a list of execution results. An async callback supplies the file
 * conflict strategy, which may be null, and integer progress is reported.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.Execution;
using INPUT.ViewModels.Nodes;

namespace INPUT.Execution;

public interface IExecutionGraphService
{
    Task<IList<ExecutionResult>> Execute(IEnumerable<IOutputNode> nodes, Func<Task<FileConflictStrategy?>> shouldOverwriteFiles, IProgress<int> progress, CancellationToken token);
}
