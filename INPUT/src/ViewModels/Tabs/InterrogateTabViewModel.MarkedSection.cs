/*
 * Finds the file node behind an input node or the current view, and the marked section covering
 * the stream being shown. ResolveFileNode maps a file node to itself and a stream node to its
 * parent file, showing an error dialog when neither applies. GetCurrentMarkedSection builds a
 * section from a preferred subclip when one is given. Otherwise it searches the current file
 * node's sections by the player's stream index, and can add a new section there.
 */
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
    
       /// <summary>
    /// Resolves the media file node for a given input node.
    /// </summary>
    private async ValueTask<BaseFileInputNode?> ResolveFileNode(BaseInputNode? requestNode)
    {
        BaseFileInputNode? fileNode;
        // Stream nodes carry their media through FileNode, so both node kinds end at the same file
        // node; any other type, or null, falls to default.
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
            // The dialog is awaited before returning, so callers only need to stop on a null
            // result.
            await DialogService.ShowErrorAsync("Error", "Cannot interrogate file because the corresponding information is not found.");
            return null;
        }
        return fileNode;
    }
    
    /// <summary>
    /// Returns null when there is no current file node, or when no section covers the stream and
    /// createIfNotExists is false.
    /// </summary>
    /// <summary>
    /// The marked section of the stream shown, if any.
    /// </summary>
    public MarkedSection? CurrentMarkedSection => GetCurrentMarkedSection();

    [return: MaybeNull]
    private MarkedSection? GetCurrentMarkedSection(bool createIfNotExists = false, Subclip? preferClip = null)
    {
        if (preferClip is not null)
        {
            // This section is built from the subclip's frames and is not added to any file node's
            // list, so changes to it are not kept.
            return new(preferClip.StreamIndex)
            {
                MarkIn = preferClip.GetMarkInFrame(),
                MarkOut = preferClip.EndingFrame,
            };
        }

        // Here only a FileInputNode or a stream node's FileNode is used; other node types give
        // null.
        var result = CurrentFileNode switch
        {
            FileInputNode fileNode => fileNode,
            StreamInputNode streamNode => streamNode.FileNode,
            _ => null
        };
        if (result is null)
            return null;

        // A null stream index becomes 0, so stream 0 is searched when the player reports none.
        var streamIndex = VideoPlayerViewModel.GetCurrentStreamIndex().GetValueOrDefault();
        
        // If several sections include the index, the first in list order wins.
        var existingSection = result.MarkedSections.FirstOrDefault(x => x.Includes(streamIndex));
        if (existingSection is null && createIfNotExists)
        {
            existingSection = new(streamIndex);
            // Adding it to the node's list means later calls with the same stream find this
            // section instead of creating another.
            result.MarkedSections.Add(existingSection);
        }
        return existingSection;
    }
    
}
