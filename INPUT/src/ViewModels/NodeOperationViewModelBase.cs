using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.ViewModels;

/// <summary>
/// Base for node operation workspaces: file loading and index state.
/// </summary>
public abstract class NodeOperationViewModelBase : ObservableRecipient
{
    private readonly IIndexService _IndexService;
    protected readonly IFileLoader _FileLoader;
    private bool _IndexLoaded;

    public bool IndexLoaded
    {
        get => _IndexLoaded;
        set => SetProperty(ref _IndexLoaded, value);
    }

    public VideoFileInfo? CurrentFile { get; private set; }

    protected NodeOperationViewModelBase(IIndexService indexService, IFileLoader fileLoader, IMessenger messenger) : base(messenger)
    {
        // Both services are required; a null argument fails at construction rather than on first
        // load.
        _IndexService = indexService ?? throw new ArgumentNullException(nameof(indexService));
        _FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));
    }

    /// <summary>
    /// Resolves file data for a node, reports a failed node, and otherwise loads the node's file.
    /// </summary>
    public virtual async Task LoadFromNode(IInputNode node, CancellationToken token)
    {
        if (node == null)
            throw new ArgumentNullException(nameof(node));

        var nodeData = node.GetData();
        if (nodeData is not INPUT.Lib.Arguments.Interfaces.IInputNodeData inputData)
            throw new ArgumentException($"Node {node} does not provide valid node data.");

        // Only file nodes whose metadata is still pending are loaded here, so that the Failed
        // state checked next reflects a finished metadata load rather than a pending one.
        if (node is BaseFileInputNode fileNode && fileNode.MetadataLoadStatus == MetadataLoadStatus.Pending)
            await _FileLoader.LoadNodeData(new[] { inputData }, null, token).ConfigureAwait(false);

        // A failed node is reported through OnLoadFailed and its file is not resolved.
        if (node is BaseInputNode { State: InputNodeState.FailedToLoad })
        {
            await OnLoadFailed(token).ConfigureAwait(false);
            return;
        }

        var file = await LoadNodeData(inputData, token).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads file metadata, validates paths, and notifies derived workspaces when the file is missing.
    /// </summary>
    protected virtual async Task<VideoFileInfo?> LoadNodeData(
        INPUT.Lib.Arguments.Interfaces.IInputNodeData nodeData,
        CancellationToken token)
    {
        var file = await _IndexService.GetFileInfo(nodeData, null, token).ConfigureAwait(false);
        if (file == null)
        {
            await OnLoadFailed(token).ConfigureAwait(false);
            return null;
        }

        var path = file.SourceFilePath;
        // A null path skips the existence check and goes on to load the index; only a non-null
        // path that does not exist is reported as missing.
        if (path != null && !System.IO.File.Exists(path))
        {
            await OnFileNotFound(path, token).ConfigureAwait(false);
            return null;
        }

        // IndexLoaded is cleared before the index load starts and set back to true once the
        // index has loaded.
        IndexLoaded = false;

        await file.LoadIndexAsync(token).ConfigureAwait(false);

        // CurrentFile is assigned only after the index load completes, so a failed, missing or
        // cancelled load leaves the previous file in place.
        CurrentFile = file;
        IndexLoaded = true;
        return file;
    }

    protected abstract Task OnLoadFailed(CancellationToken token);
    protected abstract Task OnFileNotFound(string filePath, CancellationToken token);
}
