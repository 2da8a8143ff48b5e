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

        #region Properties

        /// <summary>
        /// Editor for the time offset applied to the reviewed media.
        /// </summary>
        [ObservableProperty]
        private OffsetDateTimeViewModel _offsetViewModel;

        /// <summary>
        /// The currently selected GPS coordinates from the input lists.
        /// </summary>
        [ObservableProperty]
        private TimestampedGpsLocation? _currentGpsLocation;

        /// <summary>
        /// Gets or sets the node associated with the current context for reference generation.
        /// </summary>
        [ObservableProperty]
        private BaseInputNode _referenceContextNode;

        /// <summary>
        /// Gets or sets a value indicating whether there is a warning related to the index.
        /// </summary>
        [ObservableProperty]
        private bool _indexWarning;

        /// <summary>
        /// Set this rather than Subclip directly, so the focus flags on the nodes stay correct.
        /// </summary>
        [ObservableProperty]
        private ISubclipNode? _focusedSubclip;

        /// <summary>
        /// Runs before the backing field changes, so FocusedSubclip still holds the old node here.
        /// The old node is told it lost focus before the new one is told it gained it, so only one
        /// node reports being focused at a time.
        /// </summary>
        partial void OnFocusedSubclipChanging(ISubclipNode? value) {
            FocusedSubclip?.NotifyIsFocusedSubclip(false);
            value?.NotifyIsFocusedSubclip(true);
            // Keeps Subclip in step with the focused node; clearing the focus (null) also clears
            // Subclip.
            Subclip = value?.Subclip;
        }

        /// <summary>
        /// Derived from FocusedSubclip; assigning it alone leaves the node focus unchanged.
        /// </summary>
        [ObservableProperty]
        private Subclip? _subclip;

        /// <summary>
        /// Playback position to resume from, or null when no mark is set.
        /// </summary>
        [ObservableProperty]
        private TimeSpan? _resumeMark;

        /// <summary>
        /// Start of the selected time range; paired with RangeEnd.
        /// </summary>
        [ObservableProperty]
        private double _rangeStart;

        [ObservableProperty]
        private double _rangeEnd;

        /// <summary>
        /// Timestamp text of the frame currently shown.
        /// </summary>
        [ObservableProperty]
        private string _frameTimestamp;

        #endregion

    }
}
