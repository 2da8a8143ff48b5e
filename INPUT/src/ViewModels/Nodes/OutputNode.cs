/*
 * Abstract base for a workflow graph node that writes results out, holding the export settings
 * (path, codec, video and audio transcoding, compression, preset, pixel format, frame rates) that
 * subclasses use when they build a processor or node data. Serialization is opt-in, so only
 * members marked with JsonProperty are persisted. ShowSettings copies these settings into an
 * OutputSelectionViewModel, shows it as a dialog and, only on confirmation, runs the ApplySettings
 * hook and then copies the values back. SetDefaultValues fills codec-specific defaults from
 * OutputCodec.
 */
using System.IO;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.ViewModels.Dialogs;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
public abstract partial class OutputNode : ObservableObject, IOutputNode
{
	/// <summary>
	/// Injected through the constructor, which rejects null, so these are never null afterwards.
	/// </summary>
	protected readonly IOptionsMonitor<WorkflowOptions> _Settings;
	protected readonly IDialogService _DialogService;
	protected readonly ILocalizer _StringLocalizer;

	/// <summary>
	/// The generated properties carry no JsonProperty, so under opt-in serialization they are not
	/// persisted.
	/// </summary>
	[ObservableProperty]
	private bool _IsConnectedToInput;
	[ObservableProperty]
	private bool _IsLiteVersionNode;

	/// <summary>
	/// Each instance starts with a fresh Guid; without JsonProperty it is not written to JSON.
	/// </summary>
	public Guid Id { get; set; } = Guid.NewGuid();
	[JsonProperty(PropertyName = "Inputs")]
	public IList<INode> Inputs { get; set; } = [];

	[JsonProperty(PropertyName = "DesiredLocation")]
	public Point DesiredLocation { get; set; }

	public virtual string? Name { get; }
	/// <summary>
	/// 160 for lite nodes, 0 otherwise.
	/// </summary>
	public double MinWidth => IsLiteVersionNode ? 160 : 0;
	
	[JsonProperty(PropertyName = "OutputPath")]
	public string? OutputPath { get; set; }

	/// <summary>
	/// Input property TranscodeVideo
	/// </summary>
	[JsonProperty(PropertyName = "TranscodeVideo")]
	public TranscodeVideo? TranscodeVideo { get; set; }

	/// <summary>
	/// Input property Compression
	/// </summary>
	[JsonProperty(PropertyName = "Compression")]
	public int? Compression { get; set; }

	/// <summary>
	/// Input property H264Preset
	/// </summary>
	[JsonProperty(PropertyName = "H264Preset")]
	public H264Preset? H264Preset { get; set; }

	/// <summary>
	/// Defaults to true and is copied to and from the dialog in ShowSettings.
	/// </summary>
	[JsonProperty(PropertyName = "H264ForceEvenSize")]
	public bool H264ForceEvenSize { get; set; } = true;

	/// <summary>
	/// Input property PixelFormat
	/// </summary>
	[JsonProperty(PropertyName = "PixelFormat")]
	public PixelFormat PixelFormat { get; set; }

	/// <summary>
	/// Input property InputFrameRate
	/// </summary>
	[JsonProperty(PropertyName = "InputFrameRate")]
	public string? InputFrameRate { get; set; }

	/// <summary>
	/// Input property FrameRate
	/// </summary>
	[JsonProperty(PropertyName = "FrameRate")]
	public string? FrameRate { get; set; }

	/// <summary>
	/// Input property GopInterval
	/// </summary>
	[JsonProperty(PropertyName = "GopInterval")]
	public int? GopInterval { get; set; }

	/// <summary>
	/// Input property TranscodeAudio
	/// </summary>
	[JsonProperty(PropertyName = "TranscodeAudio")]
	public TranscodeAudio? TranscodeAudio { get; set; }

	[JsonProperty(PropertyName = "OutputCodec")]
	public OutputCodec OutputCodec { get; set; }

	[JsonProperty(PropertyName = "IgnoreDeltaFrames")]
	public bool IgnoreDeltaFrames { get; set; }
	
	[JsonProperty(PropertyName = "IsStandardNode")]
	public bool IsStandardNode { get; set; }
	
	/// <summary>
	/// Not persisted; subclasses override it to turn on the dialog's quality selector through
	/// CanSelectQuality.
	/// </summary>
	[JsonIgnore]
	public virtual bool ShowQualitySelector { get; set; } = false;
	
	[JsonProperty(PropertyName = "IsBestQuality")]
	public bool IsBestQuality { get; set; }
	
	[JsonProperty(PropertyName = "IsBestPerformance")]
	public bool IsBestPerformance { get; set; }
	
	/// <summary>
	/// Persisted, but neither ShowSettings nor SetDefaultValues reads or writes it.
	/// </summary>
	[JsonProperty(PropertyName = "SetMaxMuxCacheSize")]
	public bool SetMaxMuxCacheSize { get; set; } = false;

	/// <summary>
	/// Name is get-only, so the display name computed here is fixed for the instance's lifetime.
	/// </summary>
	protected OutputNode(
		IDialogService dialogService,
		ILocalizer stringLocalizer,
		IOptionsMonitor<WorkflowOptions> settings)
	{
		_Settings = settings ?? throw new ArgumentNullException(nameof(settings));
		_DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
		_StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
		Name = NodeMixins.GetDisplayName(this, stringLocalizer)!;
	}

	public abstract ExecutionProcessor GetProcessor(IEnumerable<ExecutionGraph> executionGraphs);
	public abstract bool HasVideoSettings();
	public abstract bool HasAudioSettings();
	/// <summary>
	/// Runs after the dialog is confirmed and before the base class copies values back, so any
	/// shared property a subclass sets here is overwritten by those later assignments.
	/// </summary>
	protected virtual void ApplySettings(OutputSelectionViewModel viewModel) {}
	protected abstract INodeData CreateData();

	[RelayCommand]
	public virtual async Task ShowSettings()
	{
		var vm = Locator.GetRequiredService<OutputSelectionViewModel>();
		// Only JPEG output is flagged as lossy.
		vm.IsLossyOutput = OutputCodec == OutputCodec.Jpeg;
		vm.DialogData = GetDialogData();

		if (this is ICanSendOutputToFileList sftl)
		{
			vm.SendOutputToFileListPane = sftl.SendOutputToFileListPane;
			vm.CanSendOutputToFileList = true;
		}
		else
		{
			vm.CanSendOutputToFileList = false;
		}

		// Checked after the file-list interface, so a node that implements both still cannot send
		// to the file list, although its current flag is copied into the dialog.
		if (this is IHideFileSettings)
		{
			vm.CanSendOutputToFileList = false;
		}

		if (this is ICanAlignImages align)
		{
			vm.CanAlignImages = true;
			vm.AlignImages = align.AlignImages;
			vm.QuickAlign = align.QuickAlign;
		}
		else
		{
			vm.CanAlignImages = false;
		}
		
		vm.CanSelectQuality = ShowQualitySelector;
		// Type test, so subclasses of FileListOutputNode also get stitching.
		vm.CanStitchTogether = this is FileListOutputNode;

		// The extension is dropped here and re-added from the dialog data when the path is written
		// back.
		if (!string.IsNullOrWhiteSpace(OutputPath))
		{
			vm.FileName = Path.GetFileNameWithoutExtension(OutputPath);
			vm.Directory = Path.GetDirectoryName(OutputPath);
		}
		else
		{
			// With no saved path the directory falls back in order: the session default, then the
			// configured default directory, then BestSaveDirectory.
			vm.FileName = _Settings.CurrentValue.DefaultOutputFileName;
			if (!string.IsNullOrEmpty(vm.SessionOutputPathDefault))
			{
				vm.Directory = vm.SessionOutputPathDefault;
			}
			else
			{
				// Built even when the configured directory wins; FullName gives an absolute path.
				var desktop = new DirectoryInfo(_Settings.CurrentValue.BestSaveDirectory());
				vm.Directory = string.IsNullOrWhiteSpace(_Settings.CurrentValue.DefaultOutputDirectory)
					? desktop.FullName
					: _Settings.CurrentValue.DefaultOutputDirectory;
			}
		}

		vm.TranscodeVideo = TranscodeVideo;
		vm.Compression = Compression;
		// A null preset is shown as 0, so confirming the dialog stores (H264Preset)0 rather than
		// null.
		vm.H264Preset = H264Preset is not null ? (int)H264Preset : 0;
		vm.InputFrameRate = InputFrameRate;
		vm.FrameRate = FrameRate;
		vm.GopInterval = GopInterval;
		vm.PixelFormat = PixelFormat;
		vm.TranscodeAudio = TranscodeAudio;
		vm.IgnoreDeltaFrames = IgnoreDeltaFrames;
		vm.H264ForceEvenSize = H264ForceEvenSize;
		vm.IsStandardNode = IsStandardNode;
		vm.IsBestQuality = IsBestQuality;
		vm.IsBestPerformance = IsBestPerformance;
		// TIF output shows image settings and forces Rgb24 in the dialog; because PixelFormat is
		// copied back on confirmation, a TIF node keeps Rgb24 unless the user changes it.
		if (OutputCodec == OutputCodec.Tif)
		{
			vm.HasImageSettings = true;
			vm.PixelFormat = PixelFormat.Rgb24;
		}

		vm.HasVideoSettings = HasVideoSettings();
		vm.HasAudioSettings = HasAudioSettings();

		var result = await _DialogService.ShowDialog(vm).ConfigureAwait(false);
		// Cancelling leaves every property unchanged.
		if (!result) return;

		ApplySettings(vm);

		// An empty dialog path keeps the previous OutputPath.
		if (!string.IsNullOrWhiteSpace(vm.OutputPath))
		{
			OutputPath = PathHelper.EnsureExtension(vm.OutputPath, vm.DialogData.DefaultExtension);
		}

		if (this is ICanSendOutputToFileList canSendToGrid)
		{
			canSendToGrid.SendOutputToFileListPane = vm.SendOutputToFileListPane;
		}

		if (this is ICanAlignImages canAlign)
		{
			canAlign.AlignImages = vm.AlignImages;
			canAlign.QuickAlign = vm.QuickAlign;
		}

		IsStandardNode = vm.IsStandardNode;
		IsBestQuality = vm.IsBestQuality;
		
		TranscodeVideo = vm.TranscodeVideo;
		IsBestPerformance = vm.IsBestPerformance;
		
		// For H264 a null compression becomes 0, for example null gives 0; other codecs keep null.
		Compression = TranscodeVideo == INPUT.Lib.NodeData.TranscodeVideo.H264 ? vm.Compression ?? 0 : vm.Compression;
		H264Preset = vm.H264Preset is null ? null : (H264Preset)vm.H264Preset;
		H264ForceEvenSize = vm.H264ForceEvenSize;
		GopInterval = vm.GopInterval;
		PixelFormat = vm.PixelFormat;
		InputFrameRate = vm.InputFrameRate;
		FrameRate = vm.FrameRate;
		IgnoreDeltaFrames = vm.IgnoreDeltaFrames;
		
		TranscodeAudio = vm.TranscodeAudio;
	}

	/// <summary>
	/// The codec's description, lower-cased, becomes the default extension; an empty or whitespace
	/// description gives a DialogData built without arguments.
	/// </summary>
	protected virtual DialogData GetDialogData()
	{
		var ext = OutputCodec.GetDescription();
		return string.IsNullOrWhiteSpace(ext) ? new DialogData() : new DialogData(ext.ToLowerInvariant());
	}

	/// <summary>
	/// Only the properties named in a case are assigned; the rest keep their current values, so
	/// AVI, for example, leaves Compression and H264Preset as they were. WAV sets audio only, while
	/// image codecs, MXF and any unlisted codec change nothing.
	/// </summary>
	public void SetDefaultValues()
	{
		switch (OutputCodec)
		{
			case OutputCodec.Avi:
			{
				TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.Uncompressed;
				PixelFormat = PixelFormat.Bgr24;
				
				TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Uncompressed;
				break;
			}
			case OutputCodec.Mov:
			{
				TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.Uncompressed;
				Compression = 0;
				PixelFormat = PixelFormat.Bgr24;
				TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Uncompressed;
				break;
			}
			case OutputCodec.Mp4:
			{
				TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.H264;
				Compression = 0;
				H264Preset = INPUT.Lib.NodeData.H264Preset.Medium;
				PixelFormat = PixelFormat.Yuv420P;
				
				TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Aac;
				break;
			}
			case OutputCodec.Flv:
			{
				TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.H264;
				PixelFormat = PixelFormat.Yuv422P;
				
				TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Aac;
				break;
			}
			case OutputCodec.Mpg:
			{
				TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.Mpeg2;
				PixelFormat = PixelFormat.Yuv420P;
				
				TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Mp3;
				break;
			}
			case OutputCodec.Wmv:
			{
				TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.Wmv2;
				PixelFormat = PixelFormat.Yuv420P;
				
				TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Wmav2;
				break;
			}
			case OutputCodec.Mkv:
			{
				TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.H264;
				Compression = 0;
				H264Preset = INPUT.Lib.NodeData.H264Preset.Medium;
				PixelFormat = PixelFormat.Yuv420P;
				
				TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Uncompressed;
				break;
			}
			case OutputCodec.Wav:
			{
				TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Uncompressed;
				break;
			}
			case OutputCodec.Jpeg:
			case OutputCodec.Tif:
			case OutputCodec.Png:
			case OutputCodec.Mxf:
			case OutputCodec.Bmp:
			default:
				return;
		}
	}

	/// <summary>
	/// Delegates to the subclass's CreateData.
	/// </summary>
	public INodeData GetData()
	{
		return CreateData();
	}
}
