using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;
using INPUT.Lib.Arguments;
using INPUT.Lib.Execution;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;

namespace INPUT.ViewModels.Dialogs;

/// <summary>
/// View model for selecting the output path of a file node produced by a node
/// execution.
/// </summary>
public class FileNodeOutputViewModel : FileOutputViewModel
{
    /// <summary>
    /// Functions to get the label used for gathering outputs of a node.
    /// </summary>
    private NodeNameProcessor NameProcessor { get; }

    /// <summary>
    /// Nodes providing <see cref="Lib.NodeData.OutputData"/>.
    /// </summary>
    public IReadOnlyList<INodeData> Nodes { get; }

    /// <inheritdoc cref="FileNodeOutputViewModel"/>
    public FileNodeOutputViewModel(
        IDialogService dialogService,
        IMessenger messenger,
        IDispatcher dispatcher,
        ILocalizer stringLocalizer,
        IReadOnlyList<INodeData> nodes,
        NodeNameProcessor nameProcessor,
        DialogData dialogData) : base(dialogService, messenger,
                                      dispatcher, stringLocalizer,
                                      dialogData)
    {
        Nodes       = nodes           ?? throw new ArgumentNullException(nameof(nodes));
        NameProcessor = nameProcessor ?? throw new ArgumentNullException(nameof(nameProcessor));

        // This dialog always has node inputs, so the flag is set here rather than by the caller.
        HasInputNode = true;
    }

    /// <inheritdoc/>
    protected override async Task<FileConflictStrategy?> CheckConflicts()
    {
        // Asks once for the whole set: if any node's derived path already exists, a single
        // overwrite prompt covers every node. Blank paths are dropped first, so an empty file name
        // never counts as a conflict.
        if (Nodes.Select(OutputPath)
                 .Where(x => !string.IsNullOrWhiteSpace(x))
                 .Any(File.Exists))
        {
            return await DialogService.PromptToOverwriteFile(StringLocalizer)
                                      .ConfigureAwait(false);
        }

        // With no existing files there is nothing to ask, so overwrite is the default.
        return FileConflictStrategy.Overwrite;
    }

    /// <summary>
    /// Gets the output path for the given node.
    /// </summary>
    public string OutputPath(INodeData nodeData)
    {
        var path = FileName;

        // An empty or whitespace name yields an empty path for every node rather than a per-node
        // name built from nothing.
        if (string.IsNullOrWhiteSpace(path))
        {
            return string.Empty;
        }

        // A null node skips the per-node naming and uses the plain file name.
        if (nodeData is not null)
        {
            path = NameProcessor(nodeData, path);
        }

        return base.OutputPath(path);
    }
}
