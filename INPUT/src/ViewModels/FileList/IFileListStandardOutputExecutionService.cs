/*
 * Runs the standard output for a list of input nodes. Its cancellable Execute has the same shape
 * as the one on the image sequence export service.
 */
using INPUT.Lib.Execution.Processors;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;

namespace INPUT.ViewModels.FileList;

public interface IFileListStandardOutputExecutionService
{
    Task Execute(IReadOnlyList<IInputNode> nodes, CancellationToken token);
}
