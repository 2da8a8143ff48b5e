/*
 * Output node that ends a graph by running a camera overlay processor over the given execution
 * graphs. Unlike BaseNode, it implements IOutputNode directly and has no messenger, serialization
 * attributes or settings command. It starts on the right edge of the diagram, centred vertically.
 */
using System.Windows;
using System.Windows.Media;
using INPUT.Lib;
using Microsoft.Extensions.Logging;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Views.Diagram;
using System.IO;

namespace INPUT.ViewModels.Nodes;

[Localization(LocalizationKey.CameraMatchOutputNode_Name_Text)]
public class CameraMatchOutputNode :
    IOutputNode,
    IHaveStartingPosition
{
    public CameraMatchOutputNode()
    {
        // The display name is resolved once, from the class's Localization attribute, and it
        // cannot be changed afterwards.
        Name = typeof(CameraMatchOutputNode).GetLocalizedDisplayName();
    }

    public IList<INode> Inputs
    {
        get; set;
    } = [];

    public string Name
    {
        get;
    }

    string IOutputNode.OutputPath { get; }

    public DirectoryInfo WorkingDirectory
    { get; set; }

    /// <summary>
    /// WorkingDirectory is passed through as it is, so it must be set before this call. The logger
    /// and service provider come from the global Locator.
    /// </summary>
    public ExecutionProcessor GetProcessor(IEnumerable<ExecutionGraph> graphs)
        => new CameraOverlayExecutionProcessor(graphs, WorkingDirectory,
            Locator.GetRequiredService<IServiceProvider>(),
            Locator.GetRequiredService<ILogger<CameraOverlayExecutionProcessor>>());

    public Guid Id { get; }
    public AlignmentX? GetStartingHorizontalAlignment() => AlignmentX.Right;
    public AlignmentY? GetStartingVerticalAlignment() => AlignmentY.Center;

    Point IHaveLocation.DesiredLocation
    { get; set; }

    public INodeData GetData() => new CameraMatchOutputNodeData(this);
}
