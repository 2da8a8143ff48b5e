/*
 * An input node that wraps a subclip. It exposes the subclip itself, a focus flag that can be set,
 * and the node's input state from the library's node data.
 */
using INPUT.Lib;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Services;
using INPUT.Views.Mapping.ProjectMap;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

public interface ISubclipNode : IInputNode
{
    bool IsFocused { get; set; }
    Subclip Subclip { get; }
    Lib.NodeData.InputNodeState State { get; }
}
