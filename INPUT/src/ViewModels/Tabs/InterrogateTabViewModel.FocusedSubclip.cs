/*
 * Keeps the interrogate tab's focused subclip node and its Subclip value in step when the focused
 * node changes, by clearing the focus flag on the outgoing node, setting it on the incoming one,
 * and copying the new node's subclip.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Services;
using INPUT.Utilities;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.Views;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using INPUT.Converters;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Services;
using Telerik.Windows.Controls.Diagrams;


namespace INPUT.ViewModels.Tabs
{
    public partial class InterrogateTabViewModel
        : PlaybackViewModelBase,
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
            IWaveformPlayer {

        partial void OnFocusedSubclipChanging(ISubclipNode? value) {
            // This hook runs before the new value is stored, so FocusedSubclip still holds the
            // outgoing node here.
            FocusNode(FocusedSubclip, false);
            FocusNode(value, true);
            // When focus is cleared with null, Subclip also becomes null.
            Subclip = value?.Subclip;
        }

    }
}
