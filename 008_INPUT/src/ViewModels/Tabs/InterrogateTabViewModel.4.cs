using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Services;
using Norderio.Ffmpeg;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Services;
using INPUT.ViewModels.Nodes;
using INPUT.Views;
using INPUT.Views.Dialogs;
using INPUT.Views.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Windows.Imaging.FileFormats.Bmp;
using INPUT.Lib.Models;
using TimeSpan = System.TimeSpan;
using INPUT.Messages;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel : PlaybackViewModelBase,
    IDisposable,
    IRecipient<RequestInterrogateMessage>, 
    IRecipient<HotKeyClickedMessage>, 
    IRecipient<InterrogatedFileRemovedMessage>,
    IRecipient<NodeSettingsUpdated>,
    IRecipient<ReloadMetadataMessage>,
    IRecipient<ApplicationShutDownMessage>,
    IRecipient<InputRemovedMessage>,
    IRecipient<ExportMetadataMessage>,
    IRecipient<RequestTabChangeMessage>,
    IRecipient<ProjectSettingsChangedMessage>,
    IRecipient<SeekToPositionMessage>,
    IRecipient<InterrogateListContextChanged>,
    IRecipient<ProjectLoadedMessage>,
    IWaveformPlayer,
    INotifyPropertyChanged
{
    public Subclip? Subclip { get; set; }
    
       /// <summary>
    /// Resolves the media file node for a given input node.
    /// </summary>
    private async ValueTask<BaseFileInputNode?> ResolveFileNode(BaseInputNode? requestNode)
    {
        // Stream nodes resolve to their owning file node; any other node type, or a stream without
        // a file, ends in an error dialog and null.
        BaseFileInputNode? fileNode;
        switch (requestNode)
        {
            case BaseFileInputNode fileInput:
                fileNode = fileInput;
                break;
            case StreamInputNode streamNode:
                fileNode = streamNode.FileNode;
                break;
            default:
                fileNode = null;
                break;
        }

        if (fileNode is null)
        {
            await ShowMessageDialogAsync("Cannot interrogate file because the corresponding information is not found.", "Error", MessageDialog.ButtonSet.Ok);
            return null;
        }
        return fileNode;
    }
    
    /// <summary>
    /// Runs the base load first; the frame-rate timer is only reset when the player model is
    /// actually changing, and that reset is marshalled onto the UI dispatcher.
    /// </summary>
    private protected override async Task LoadFromMetadata([NotNull]VideoFileInfo fileInfo, int? streamIndex, double? inputFrameRate, CancellationToken token)
    {
        await base.LoadFromMetadata(fileInfo, streamIndex, inputFrameRate, token);
        if (!IsPlayerModelChanging)
            return;
        await Application.Current.Dispatcher.InvokeAsync(() => SetTimer(inputFrameRate));
    }
    
    /// <summary>
    /// Returns null when there is no current file node, or when no section covers the stream and
    /// createIfNotExists is false.
    /// </summary>
    [return: MaybeNull]
    private MarkedSection? GetCurrentMarkedSection(bool createIfNotExists = false, Subclip? preferClip = null)
    {
        // A preferred subclip yields a fresh section built from its frames that is never added to
        // the file's MarkedSections, so edits to it are not persisted.
        if (preferClip is not null)
        {
            return new(preferClip.StreamIndex)
            {
                MarkIn = preferClip.GetMarkInFrame(),
                MarkOut = preferClip.EndingFrame,
            };
        }

        var result = CurrentFileNode switch
        {
            FileInputNode fileNode => fileNode,
            StreamInputNode streamNode => streamNode.FileNode,
            _ => null
        };
        if (result is null)
            return null;

        // With no current stream index this falls back to stream 0.
        var streamIndex = VideoPlayerViewModel.GetCurrentStreamIndex().GetValueOrDefault();
        
        var existingSection = result.MarkedSections.FirstOrDefault(x => x.Includes(streamIndex));
        // A created section is added to the file node's list, so later calls for the same stream
        // find it instead of creating a duplicate.
        if (existingSection is null && createIfNotExists)
        {
            existingSection = new(streamIndex);
            result.MarkedSections.Add(existingSection);
        }
        return existingSection;
    }
    
    protected override async Task ClearPlayerAsync()
    {
        // The source is read into a local and the field is cleared only after it is cancelled and
        // disposed, so the base clear never sees a live control-state token.
        var ctsToCancel = _controlStateControlStateCts;
        if (ctsToCancel is not null)
        {
            await ctsToCancel.CancelAsync();
            ctsToCancel.Dispose();
        }
        _controlStateControlStateCts = null;
        await base.ClearPlayerAsync();
    }
    
    private async Task ExportMetadata(IReadOnlyList<IInputNode> nodes)
    {
        _ = MessengerInstance.PublishFileExportRequest(new ExportMetadataMessageInternal(this, nodes));
    }
    
    [RelayCommand(AllowConcurrentExecutions = true)]
    private async Task RunProgram(InterrogateTool tool)
    {
        await OutputInterrogatedFileParamsMessage.ExecuteAsync(this, tool);
    }
    
    protected override async Task<bool> OnBeforeResume()
    {
        var result = await base.OnBeforeResume();
        _ = OutputWindow.UpdateVideoPlayPauseResumeItemAsync(MessageTrigger.InterrogateTabViewModel);
        return result;
    }
    
    /// <summary>
    /// Marks, list context, metadata viewer, export type and control state are all reset before a
    /// new list item is picked, so nothing from the previous video carries over.
    /// </summary>
    private async Task OnCycleVideo()
    {
        MarkManager.ClearAll();
        ReleaseVideoListContext();
        CurrentMetaViewerViewModel?.SafeDispose(); CurrentMetaViewerViewModel = null;
        SubclipCollectionExportType = OutputType.None;
        ClearMetadataState(resetMarks: true);
        await ClearControlStateAsync();
        ExporterObject = null;

        // Only a list item whose metadata is a VideoFileInfo becomes the selection; otherwise the
        // current selection stays.
        if (Subclip?.ParentListItemViewModel is { Model: { Metadata: VideoFileInfo } listItem } vm) 
            SelectedListVM = vm;
    }
    
    [RelayCommand]
    private async Task CycleProgram()
    {
        // Returns early when the dialog gives no result or the user chose not to interrogate in
        // the player.
        if (await InterrogateClick is not { } args || args.InterrogateInPlayer == false) return;
        _ = OutputWindow.UpdateVideoPlayPauseResumeItemAsync(MessageTrigger.InterrogateTabViewModel);
    }
    
    /// <summary>
    /// Async void message handler: an exception here is not observed by the sender.
    /// </summary>
    async void IRecipient<NodeSettingsUpdated>.Receive(NodeSettingsUpdated message)
    {
        await RequestStateChangeAsync(MessageTrigger.InterrogateTabViewModel);
        // Control-state work is restarted only after the state change has been requested.
        RestartControlStateTask();
    }
    
    [RelayCommand]
    async Task OpenOffsetDateTime()
    {
        await (App.MainViewModel.RequestMoveNextTabToAsync<OffsetDateTimeTabViewModel>());
    }
}
