using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.ViewModels.Tabs;

/// <summary>
/// Provides a base class for managing playback operations, file navigation, and frame manipulation in a media application.
/// </summary>
public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
	/// <summary>
	/// A cancellation manager for backwards playback operations.
	/// </summary>
	private protected CancellationManager BackwardsPlaybackCancellationManager { get; } = new();

	/// <summary>
	/// A semaphore to synchronize frame stepping operations in the playback view model.
	/// </summary>
	private protected readonly SemaphoreSlim _FrameStepping = new(1, 1);

	/// <summary>
	/// Gets the cancellation manager responsible for handling index-related operations.
	/// </summary>
	private CancellationManager IndexCancellationManager { get; } = new();

	/// <summary>
	/// Gets the cancellation manager responsible for handling load operations.
	/// </summary>
	private protected CancellationManager LoadCancelManager { get; } = new();

	/// <summary>
	/// Gets the cancellation manager responsible for handling playback throttling cancellation operations.
	/// </summary>
	private protected CancellationManager ThrottleCancellationManager { get; } = new();

	/// <summary>
	/// QueuedSeek will help us to ignore seeking to a requrested frame if we've got a queued seek to a different frame.
	/// </summary>
	private protected double _QueuedSeek = -1;

	/// <summary>
	/// The current frame for the active file.
	/// </summary>
	private Frame _CurrentFrame = Frame.Empty;

	/// <summary>
	/// Gets the unique identifier for this messenger instance.
	/// </summary>
	public Guid MessengerId { get; } = Guid.NewGuid();

	/// <summary>
	/// Currently packaged file with artifacts in backup folder.
	/// </summary>
	[ObservableProperty, NotifyPropertyChangedFor(nameof(CurrentFileNodeHasVideoStreams))]
	[NotifyPropertyChangedFor(nameof(IsCurrentVideoFileStreaming))]
	private VideoFileInfo? _CurrentFile;

	/// <summary>
	/// A flag that indicates if we're currently clearing the player - happens when we're opening a video
	/// and the user is playing the video in reverse.  We have backwards playback thread that tries to show
	/// the next video and we catch that so the thread lets us know that we conflicting threads and shouldn't
	/// show that backwards video, but the forwards playback we just opened.
	/// </summary>
	protected long _IsClearingPlayer = 0;

	/// <summary>
	/// Indicates whether the playback should rewind.
	/// </summary>
	[ObservableProperty]
	private bool _FastRewind;

	/// <summary>
	/// Gets or sets the node of the current file.
	/// </summary>
	[ObservableProperty, NotifyPropertyChangedFor(nameof(CurrentFileNodeHasVideoStreams))]
	[NotifyPropertyChangedFor(nameof(CurrentFileNodeHasSubtitleStreams))]
	[NotifyPropertyChangedFor(nameof(IsCurrentVideoFileStreaming))]
	private BaseInputNode? _CurrentFileNode;

	/// <summary>
	/// Gets or sets the currently selected stream node that is being used to retrieve content.
	/// </summary>
	[ObservableProperty]
	private StreamInputNode? _CurrentStreamNode;

	/// <summary>
	/// Gets or sets the current multi-sensor snapto node.
	/// </summary>
	[ObservableProperty]
	private SnapToMessage? _CurrentIntervalSnapToRecord;

	/// <summary>
	/// Gets or sets the current single-sensor snapto node.
	/// </summary>
	[ObservableProperty]
	private SnapToMessage? _CurrentSnapToRecord;

	/// <summary>
	/// Gets or sets a value indicating whether the IntelliVue content should be redacted and certain buttons disabled
	/// to prevent use of the IntelliVue content.
	/// </summary>
	[ObservableProperty]
	private bool _ShowContentWarning;

	/// <summary>
	/// Metadata about the current file including container and all stream metadata.
	/// </summary>
	[ObservableProperty, NotifyPropertyChangedFor(nameof(HasMetadataWarning))]
	private FfmpegMetadataViewModel? _MetadataViewModel;

	/// <summary>Gets a value indicating whether there are warnings about the evidence file.</summary>
	public bool HasMetadataWarning
	{
		get
		{
			// MetadataViewModel is copied into a local once, so that both checks below look at the
			// same instance even if it gets swapped while this runs.
			var metadata = MetadataViewModel; // the node loader is async and probably getting swapped out

			if (metadata != null)
			{
				// Container-level items are checked first, and any warning there is enough to
				// return true.
				if (metadata.File is { } file && file.Items.Any(x => x.HasWarning))
				{
					return true;
				}

				// Stream-level items are checked only when the container has no warning.
				if (metadata.Streams.Any(x => x.Items.Any(y => y.HasWarning)))
				{
					return true;
				}
			}

			// A file node flagged as UTC time counts as a warning by itself. This check only runs
			// when the metadata raised no warning, and it gives false for any node that is not a
			// FileInputNode.
			if (CurrentFileNode is FileInputNode fileNode)
			{
				return fileNode.IsUtcDateTime;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Indicates if we're playing a metadata only file such as xlsx/xls wherein we don't have to decode video
	/// because we're just showing a spreadsheet.
	/// </summary>
	[ObservableProperty]
	private bool _MetaDataOnlyFile;

	/// <summary>Gets whether we're streaming data currently.</summary>
	public bool IsCurrentVideoFileStreaming
	{
		get
		{
			// CurrentFile is copied into a local so the null check and the read below use the same
			// value.
			var fileInfo = CurrentFile;
			if (fileInfo == null)
			{
				return false;
			}
			// A file counts as streaming only when it carries an evidence value. Local files have
			// none, so they report false.
			return fileInfo.EcomEvidence.HasValue;
		}
	}

	/// <summary>
	/// Gets whether a file or a metadata only file has been specified and no load operation is in progress.
	/// </summary>
	public bool IsFileBeingInterrogated => ((CurrentFile != null || MetaDataOnlyFile) && !IsLoading);

	/// <summary>
	/// The node that is actually being played.
	/// </summary>
	private BaseInputNode? _PlayedNode;

	/// <summary>
	/// Gets or sets the node that is actually being played from the list of registered playable nodes.
	/// </summary>
	public BaseInputNode? PlayedNode
	{
		get => _PlayedNode;
		protected set
		{
			// The old value is taken before SetProperty overwrites the field, so the change hook
			// can see both values. The hook does not run when the same node is set again.
			var oldValue = _PlayedNode;
			if (SetProperty(ref _PlayedNode, value))
			{
				OnPlayedNodeChanged(oldValue, value);
			}
		}
	}

	/// <summary>
	/// Called when <see cref="PlayedNode"/> changes.
	/// </summary>
	/// <param name="oldValue">Old value.</param>
	/// <param name="newValue">New value.</param>
	protected virtual void OnPlayedNodeChanged(BaseInputNode? oldValue, BaseInputNode? newValue)
	{
	}

	/// <summary>
	/// Executes the logic for when the current file changes in the main and pop-out windows.
	/// </summary>
	/// <param name="fileInfo">The current file info.</param>
	protected virtual void OnCurrentFileChangedCore(VideoFileInfo? fileInfo)
	{
	}

	/// <summary>
	/// Dispatches the can execute changed event for the playback commands.
	/// </summary>
	protected virtual void DispatchPlaybackCanExecuteChangedCommands()
	{
		// Each command raises its can-execute change through the dispatcher, since this may be
		// called off the UI thread and WPF command state has to be raised on the thread that owns
		// the bound controls.
		SkipToNextFileCommand.DispatchCanExecuteChanged(Dispatcher);
		SkipToPreviousFileCommand.DispatchCanExecuteChanged(Dispatcher);
		OpenBackwardStepIntervalCommand.DispatchCanExecuteChanged(Dispatcher);
		OpenForwardStepIntervalCommand.DispatchCanExecuteChanged(Dispatcher);
		SnapToBackwardIntervalCommand.DispatchCanExecuteChanged(Dispatcher);
		SnapToForwardIntervalCommand.DispatchCanExecuteChanged(Dispatcher);
		SnapToIntervalCommand.DispatchCanExecuteChanged(Dispatcher);
	}

	/// <summary>
	/// The dialog service for showing dialogs to the user.
	/// </summary>
	private protected IDialogService DialogService { get; }

	/// <summary>
	/// The list of files that have been loaded into the major catagories of video exported, evidence.com loaded,
	/// and local file loaded.
	/// </summary>
	private protected IFileList FileList { get; }

	/// <summary>
	/// A service that handles the loading of files into the major catagories of video exported, evidence.com loaded,
	/// and local file loaded.
	/// </summary>
	private protected IFileLoader FileLoader { get; }

	/// <summary>
	/// Manages memory usage for video playback indexing.
	/// </summary>
	private IIndexMemoryManager IndexMemoryManager { get; }

	/// <summary>
	/// Service for managing video indexing operations.
	/// </summary>
	private protected IIndexService IndexService { get; }

	/// <summary>Gets or sets a value indicating whether loading saved index file or a FFmpeg file operation is in progress.</summary>
	public virtual bool IsLoading
	{
		// This reads true while any load is still open. A false without a matching earlier true
		// drives the count below zero, and the next true then only brings it back to zero.
		get => _IsLoadingCount > 0;
		set
		{
			// IsLoading is a counter, not a flag: each true adds one and each false subtracts one,
			// so overlapping loads keep it true until every one has set it back to false. Two
			// loads that both set true leave the count at 2, and one false brings it to 1, which
			// still reads as loading.
			_ = Interlocked.Add(ref _IsLoadingCount, value ? 1 : -1);
			// The property change is raised on every set, even when the true or false result stays
			// the same, so listeners may get repeated notices while loads overlap.
			OnPropertyChanged(nameof(IsLoading));
		}
	}

	/// <summary>
	/// A flag that indicates that the IntelliVue index file has been loaded.
	/// </summary>
	private bool _IndexLoaded;

	/// <summary>
	/// Manages LoadAsync reference counting to prevent premature loader disposal.
	/// </summary>
	private int _IsLoadingCount;

	/// <summary>
	/// Telemetry service for tracking and monitoring application performance.
	/// </summary>
	private readonly ITelemetry _Telemetry;

	/// <summary>
	/// FrameStepper service that provides backend logic for stepping one frame at a time.
	/// </summary>
	private protected readonly IFrameStepper FrameStepper;

	/// <summary>
	/// Logger for tracking UI events and user interactions.
	/// </summary>
	private ILogger<PlaybackViewModelBase> Logger { get; }

	/// <summary>
	/// Gets or sets the node loader used to load nodes as we add in the UI.
	/// </summary>
	protected IMetadataLoader MetadataLoader { get; set; }

	/// <summary>
	/// Gets or sets  which direction we're playing a file.
	/// </summary>
	private protected PlaybackDirection PlaybackDirection { get; set; }

	/// <summary>
	/// Provides access to localized string resources.
	/// </summary>
	private protected ILocalizer StringLocalizer { get; }

	/// <summary>
	/// A service that is used to resolve the snap-to behavior.
	/// </summary>
	protected ISnapToResolver SnapToResolver { get; }

	/// <summary>
	/// The view model controlling the video player.
	/// </summary>
	public VideoPlayerViewModel VideoPlayerViewModel { get; }

	/// <summary>
	/// Gets a cached <see cref="HashSet{T}"/> containing the cancellation token sources used for frame stepping operations.
	/// </summary>
	private HashSet<CancellationTokenSource> FrameStepCancellationTokenSources { get; } = [];

	/// <summary>
	/// Timeout duration in seconds for frame stepping operations.
	/// </summary>
	private const int FrameStepTimeoutSeconds = 15;

	private protected IBitmapService BitmapService { get; }

	/// <summary>
	/// Initializes a new instance of the <see cref="PlaybackViewModelBase"/> class.
	/// </summary>
	/// <param name="messenger">A messenger for communication between view modes.</param>
	/// <param name="bitmapService">A service for managing bitmap resources.</param>
	/// <param name="videoPlayerViewModel">The destination video play this node should send its contents.</param>
	/// <param name="snapToResolver">A service that is used to resolve the snap-to behavior.</param>
	/// <param name="frameStepper">FrameStepper service that provides backend logic for stepping one frame at a time.</param>
	/// <param name="dispatcher">A service for dispatching actions to the main thread.</param>
	/// <param name="logger">Console log for UI events.</param>
	/// <param name="fileList">Holds the list of files that have been loaded into the major catagories of video exported, evidence.com loaded, and local file loaded.</param>
	/// <param name="indexService">Service for managing video indexing.</param>
	/// <param name="fileLoader">Holds the logic for adding files into the major catagories of video exported, evidence.com loaded, and local file loaded.</param>
	/// <param name="stringLocalizer">Resource access to multi-lanaguage application strings.</param>
	/// <param name="dialogService">Provides user interface capabilities for showing notifications and other standardized messages.</param>
	/// <param name="metadataLoader">The node loader that provides logic to load nodes into the current file being played and meta data being shown to the user now.</param>
	/// <param name="indexMemoryManager">Coordinates memory usage for video indexing.</param>
	/// <param name="appSettings">An object that will allow the user to adjust persisted app settings while the app is running.</param>
	/// <param name="telemetry">Telemetry service for event tracking.</param>
	public PlaybackViewModelBase(IMessenger messenger, IBitmapService bitmapService,
		VideoPlayerViewModel videoPlayerViewModel, ISnapToResolver snapToResolver, IFrameStepper frameStepper,
		IDispatcher dispatcher,
		ILogger<PlaybackViewModelBase> logger, IFileList fileList, IIndexService indexService,
		IFileLoader fileLoader, ILocalizer stringLocalizer, IDialogService dialogService,
		IMetadataLoader metadataLoader, IIndexMemoryManager indexMemoryManager,
		IOptionsMonitor<GeneralAppSettings> appSettings, ITelemetry telemetry) : base(messenger)
	{
		// Every dependency is required, and a null one throws before any event or message
		// registration happens below, so a failed construction leaves no handlers hooked up.
		this.VideoPlayerViewModel = videoPlayerViewModel ?? throw new ArgumentNullException(nameof(videoPlayerViewModel));
		this.BitmapService = bitmapService ?? throw new ArgumentNullException(nameof(bitmapService));
		this.SnapToResolver = snapToResolver ?? throw new ArgumentNullException(nameof(snapToResolver));
		this.FrameStepper = frameStepper ?? throw new ArgumentNullException(nameof(frameStepper));
		Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
		Logger = logger ?? throw new ArgumentNullException(nameof(logger));
		this.FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
		this.IndexService = indexService ?? throw new ArgumentNullException(nameof(indexService));
		this.FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));
		this.StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
		this.DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
		this.MetadataLoader = metadataLoader ?? throw new ArgumentNullException(nameof(metadataLoader));
		this.IndexMemoryManager = indexMemoryManager ?? throw new ArgumentNullException(nameof(indexMemoryManager));
		this._Telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
		// The handler added here is not removed anywhere in this class, so the player keeps a
		// reference to this instance for as long as the player lives.
		this.VideoPlayerViewModel.CurrentFrameChanged += CurrentFrameChanged;
		// Registration uses MessengerId as the channel, so a snap-to message reaches only this
		// instance when it is sent with the same id. Screens that share one messenger do not get
		// each other's messages.
		Messenger.Register<PlaybackViewModelBase, SnapToMessage, Guid>(this, MessengerId, (x, m) =>
		{
			x.OnSnapToMessageReceived(m);
		});
		// ShowContentWarning is raised again whenever app settings change, so bindings read it
		// afresh. The stored field itself is not changed here.
		appSettings.OnChange(_ => OnPropertyChanged(nameof(ShowContentWarning)));
	}

	/// <summary>
	/// Gets or sets We're playing in the main window or the pop-out window as this view model is bound to both?
	/// </summary>
	protected IDispatcher Dispatcher { get; set; }

	/// <summary>
	/// Gets the current frame index.
	/// </summary>
	public Frame CurrentFrame
	{
		get => _CurrentFrame ?? Frame.Empty;
		protected set
		{
			if (SetProperty(ref _CurrentFrame, value))
			{
				OnCurrentFrameChanged(value);
			}
		}
	}

	/// <summary>
	/// Called on when the frame changed event is raised.
	/// </summary>
	/// <param name="value">The new frame.</param>
	/// <remarks>
	/// This observable property relies on the FFplay to set its value on
	/// an event handler basis.  In addition, it provides a convenient way
	/// to set the current frame so other members can invoke and repeat
	/// FFplay method calls without setting the frame explicitly.
	/// 
	/// This method is used as a convenient way to handle any event handling
	/// calls when the current frame has been updated.
	/// </remarks>
	protected virtual void OnCurrentFrameChanged(Frame value)
	{
		// Frame-step and pause commands are refreshed on every frame change, because whether they
		// can run depends on the current frame.
		PreviousFrameCommand.DispatchCanExecuteChanged(Dispatcher);
		TogglePauseCommand.DispatchCanExecuteChanged(Dispatcher);
		NextFrameCommand.DispatchCanExecuteChanged(Dispatcher);
	}

	/// <summary>
	/// Called when the current frame of the active file is just about to change.
	/// </summary>
	/// <remarks>
	/// I do this at the base level because I don't trust the base in a
	/// multi-abse class pattern to synchronize updates.  Since I can't be
	/// sure what thread will invoke the code, I use the main thread to
	/// update the current state of a file.  If the media is a file, that's
	/// about it.  But with streaming sources - we need this level of indirection
	/// so the proper view models can be updated in concert of the data loaded
	/// so they're not out of sync.
	/// </remarks>
	/// <param name="currentFrame">The current frame.</param>
	/// <param name="newFrame">The new frame.</param>
	/// <returns>True if the frame can be updated or false if we're unable to (e.g. no node loaded)</returns>
	protected virtual Task<bool> OnCurrentFrameChanging(Frame currentFrame, Frame newFrame)
	{
		// By default every frame change is allowed. Overrides return false to turn the update
		// down, for example when no node is loaded.
		return Task.FromResult(true);
	}

	/// <summary>
	/// Gets whether the current file has video streams or not.
	/// </summary>
	public bool CurrentFileNodeHasVideoStreams => CurrentFileNode is not null && (CurrentFileNode.OutputTypes & NodeDataTypes.Video) == NodeDataTypes.Video;

	/// <summary>
	/// <para>
	/// Gets whether the current file has subtitle streams or not.
	/// </para>
	/// If the player has source subtitles (like from a JSON dialogue file),
	/// it doesn't need to look for a embedded subtitles.
	/// </summary>
	public bool CurrentFileNodeHasSubtitleStreams
	{
		get
		{
			if (CurrentFileNode is { } node)
			{
				// Subtitles are present when the node outputs a subtitle stream, or when the
				// player already has an outside subtitle source, even if the file has none
				// embedded.
				return (node.OutputTypes & NodeDataTypes.Subtitle) == NodeDataTypes.Subtitle
					|| VideoPlayerViewModel.SubtitlesSource != null;
			}
			else
			{
				// With no node loaded, only an outside subtitle source can make this true.
				return false || VideoPlayerViewModel.SubtitlesSource != null;
			}
		}
	}
}
