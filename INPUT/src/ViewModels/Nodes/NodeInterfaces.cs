/*
 * Defines the node graph contracts. Input nodes feed lists of output nodes; middle nodes have one
 * output, several inputs and a canvas location; output nodes have inputs and a location and build
 * an execution processor from execution graphs. The small internal interfaces at the end add
 * optional capabilities that a node can implement.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using Newtonsoft.Json;
using System.ComponentModel.Design;
using INPUT.Views.Diagram.DiagramDesigner;
using Point = System.Windows.Point;
using INPUT.Lib.CalreroParser;

namespace INPUT.ViewModels.Nodes;
/// <summary>
/// IInputNode extends IHaveOutputNodes, so every input node also has an Outputs list and an output
/// type.
/// </summary>
public interface IInputNode : IHaveOutputNodes
{
    public string Name { get; }
    public bool IsActive { get; set; }
    public int Progress { get; set; }
    public Guid Id { get; set; }
    public string? PreviewImage { get; set; }
}

/// <summary>
/// Because a middle node has both Inputs and a single Output, it can be linked on both sides. It
/// also has commands to show its settings and to duplicate it.
/// </summary>
public interface IMiddleNode : IHaveOutputNode, IHaveInputNodes, IHaveLocation
{
    IAsyncRelayCommand ShowSettingsCommand { get; }
    IRelayCommand DuplicateCommand { get; }
    bool ShowSettings { get; }
}

public interface IHaveInputNodes : INode
{
    IList<INode> Inputs { get; set; }
}

/// <summary>
/// Output may be null.
/// </summary>
public interface IHaveOutputNode : IHaveOutputType, INode
{
    INode? Output { get; set; }
}

/// <summary>
/// Children is read-only here, so only an implementation can supply or change it.
/// </summary>
public interface IHaveChildNodes : IInputNode, IHaveOutputNodes, IHaveOutputType
{
    IEnumerable<INode> Children { get; }
}

public interface IHaveOutputNodes : IHaveOutputType, INode
{
    IList<INode> Outputs { get; set; }
}

/// <summary>
/// This Name is a member separate from IInputNode.Name, so a class that implements both must
/// satisfy each one.
/// </summary>
public interface IOutputNode : IHaveInputNodes, INode, IHaveLocation
{
    string Name { get; }

    string? OutputPath { get; }

    /// <summary>
    /// Chooses the processor from the supplied graphs and may return null.
    /// </summary>
    ExecutionProcessor? GetProcessor(IEnumerable<ExecutionGraph> graphs);
}

/// <summary>
/// Point here is System.Windows.Point, through the alias above.
/// </summary>
public interface IHaveLocation
{
    Point DesiredLocation { get; set; }
}

public interface IHaveSourceNode
{
    /// <summary>
    /// SourceId is written to and read from JSON under the name SourceId. Because it is init-only,
    /// it can only be set while the object is being created.
    /// </summary>
    [JsonProperty("SourceId")]
    Guid SourceId { get; init; }

    /// <summary>The path of the media file the node was made from.</summary>
    string? SourceFilePath { get; }
}

/// <summary>
/// Implementations are notified through InputsChanged.
/// </summary>
internal interface IWatchInputsChanged
{
    void InputsChanged();
}

internal interface IHideFileSettings
{
    public bool HideFileSettings { get; }
}

internal interface ISupportPreProcessing
{
    public PreProcessedState PreProcessedState { get; set; }
}

internal interface ICanAlignImages
{
    bool AlignImages { get; set; }

    bool QuickAlign { get; set; }
}

internal interface ICopyToFilePath
{
    bool CopyToFilePath { get; set; }
}

/// <summary>
/// A node that reports whether its output cannot be sent to the file list.
/// </summary>
internal interface ICanNotSendOutputToFileList
{
    bool CanNotSendOutputToFileList { get; }
}
