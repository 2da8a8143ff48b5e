/*
 * Turns an input node and its optional current file into the view models shown on the metadata
 * tab: a location section, a general section, file rows with hashes, and per-stream video and
 * audio sections. Each public loader first resolves a file path through GetFilePath, and every
 * section builder returns an empty section when that path is blank. BuildFileMetadata computes
 * hashes when they are missing or still hold the loading text. It either awaits them or lets a
 * continuation fill them in later, writing into both the shared FfmpegMetadata and the displayed
 * items. LoadFileMetadata then chooses between a flat list and one group per related file, and
 * appends a format-notes row built from the node.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Utilities;
using Microsoft.Extensions.Logging;
using Stream = INPUT.Lib.Models.Stream;

namespace INPUT.ViewModels.Nodes.MetadataProviders;

public partial class MetadataLoader(
	ILocalizer stringLocalizer,
	IHashingHelper hashingHelper,
	IMessenger messenger,
	Lazy<ITimeZoneProvider> timeZoneProvider) : IMetadataLoader
{
	/// <summary>
	/// Each dependency is checked at construction, so a null argument throws ArgumentNullException
	/// here rather than on first use.
	/// </summary>
	private readonly ILocalizer _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
	private readonly IHashingHelper _HashingHelper = hashingHelper ?? throw new ArgumentNullException(nameof(hashingHelper));
	private readonly IMessenger _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
	/// <summary>
	/// Kept lazy, so the time-zone provider is resolved only when a general or location section is
	/// built.
	/// </summary>
	private readonly Lazy<ITimeZoneProvider> _TimeZoneProvider = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));

	private void SendCodecMessage(CodecWarningMessage message)
	{
		if (message is not { Message: { } msg, Node: FileInputNode node })
		{
			return;
		}

		node.FormatNotes = msg;
	}

	/// <summary>
	/// The current file's SourceFilePath wins; otherwise the switch arms are tried in order, and a
	/// node whose nested path is null falls through to the later arms, ending in null when none
	/// matches.
	/// </summary>
	private string? GetFilePath(VideoFileInfo? currentFile, BaseInputNode node)
	{
		return currentFile?.SourceFilePath ??

			   node switch
			   {
				   FileInputNode { FileInfo.OriginalFilePath: { } path1 } => path1,
				   StreamInputNode { FileNode.FileInfo.OriginalFilePath: { } path2 } => path2,
				   MarkerInputNode { SourceFile.OriginalFilePath: { } path3 } => path3,
				   BaseFileInputNode fileInputNode => fileInputNode.FilePath,
				   _ => null
			   };
	}

	/// <summary>
	/// Builds only the location section; File is an empty list when no path resolves.
	/// </summary>
	public FfmpegMetadataViewModel LoadLocationMetadata(VideoFileInfo? currentFile, BaseInputNode node)
	{
		var filePath = GetFilePath(currentFile, node);

		var nodeMetadata = GetLocationMetadata(node, filePath);

		return new FfmpegMetadataViewModel
		{
			File = nodeMetadata
		};
	}

	/// <summary>
	/// Builds only the general section for the node, with the same empty-path behaviour as the
	/// location loader.
	/// </summary>
	public FfmpegMetadataViewModel LoadGeneralMetadata(VideoFileInfo? currentFile, BaseInputNode node)
	{
		var filePath = GetFilePath(currentFile, node);

		var nodeMetadata = GetGeneralFileMetadata(node, filePath);

		return new FfmpegMetadataViewModel
		{
			File = nodeMetadata
		};
	}

	public async Task<FfmpegMetadataViewModel> LoadFileMetadata(MetadataRequest request)
	{
		var (currentFile, node) = request;
		
		// if brand-new FileInputNode then no downloaded-copy exists, so use the Original File Path stored at the Node level
		var filePath = GetFilePath(currentFile, node);

		// Without a current file a fresh FfmpegMetadata is used, so the builders still run, but
		// hashes written into it are not kept on any file.
		var metadata = currentFile?.Metadata ?? new FfmpegMetadata();

		// The grouped list is only filled when more than one related file is found; the flat list
		// is only filled for a single file.
		var (fileItems, groupedItems) = await BuildFileMetadata(node, filePath, metadata, request.WaitForFileHashes).ConfigureAwait(false);

		BuildVideoAudioMetadata(node, currentFile, metadata, out var videoStreams, out var audioStreams);

		// Video sections come before audio sections, each ordered with a natural comparer so a
		// title ending in 2 sorts before one ending in 10.
		return new FfmpegMetadataViewModel
		{
			GeneralInfo = new GeneralFileInfo(_Messenger, _StringLocalizer) { Node = node },
			File = groupedItems is { Count: > 0 } ? GetGroupedViewModelControlData() : GetViewModelControlData(),
			Streams = videoStreams
				.OrderBy(s => s.Title, new WindowsNaturalStringComparer())
				.Concat(audioStreams.OrderBy(s => s.Title, new WindowsNaturalStringComparer()))
				.ToList()
		};

		// Flat layout: the format-notes row, when present, is appended after the file rows.
		FfmpegMetadataControlData GetViewModelControlData()
		{
			if (GetMetaDataFileItemControlData() is not { } metadataItem)
			{
				return new FfmpegMetadataControlData(
					_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileInformation_Text),
					fileItems);
			}

			fileItems.Add(metadataItem);
			return new FfmpegMetadataControlData(
				_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileInformation_Text),
				fileItems);
		}

		// Grouped layout: the same format-notes item instance is added to every group, so all
		// groups show one shared row.
		FfmpegMetadataControlData GetGroupedViewModelControlData()
		{
			if (GetMetaDataFileItemControlData() is { } metadataItem)
			{
				foreach (var grp in groupedItems.OfType<FfmpegMetadatGroupedItem>())
				{
					grp.Items.Add(metadataItem);
				}
			}

			return new FfmpegMetadataControlGroupedData(
				_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileInformation_Text),
				groupedItems);
		}

		// Yields a row only for a FileInputNode with non-empty FormatNotes.
		FfmpegMetadataItem? GetMetaDataFileItemControlData()
		{
			if (node is not FileInputNode { FormatNotes: { } notes and not "" } fileInputNode)
			{
				return null;
			}

			// If the notes parse as a non-zero LocalizationKey name (Enum.TryParse also accepts
			// numeric text), the localized text is shown; otherwise the raw notes. Warning always
			// keeps the raw notes.
			var value = new FfmpegMetadataItem
			{
				Type = FfmpegMetadataItemType.FormatNotes,
				Value = fileInputNode.FormatNotes is { } input &&
						Enum.TryParse<INPUT.Lib.Properties.LocalizationKey>(fileInputNode.FormatNotes, out var localizationKey) &&
						localizationKey is not 0 ?
					_StringLocalizer.GetString(localizationKey) :
					fileInputNode.FormatNotes,
				Warning = fileInputNode.FormatNotes
			};

			return value;
		}
	}

	/// <summary>
	/// Uses the node's OriginalFilePath and a fresh metadata object, so hashes are always computed
	/// and awaited. Grouped results are dropped, so with several related files this section has no
	/// rows.
	/// </summary>
	public async Task<FfmpegMetadataViewModel> LoadUnknownFileMetaData(FileInputNode node)
	{
		// if brand-new FileInputNode then no downloaded-copy exists, so use the Original File Path stored at the Node level

		var (fileItems, _) = await BuildFileMetadata(node, node.OriginalFilePath, new FfmpegMetadata()).ConfigureAwait(false);

		return new FfmpegMetadataViewModel
		{
			GeneralInfo = new GeneralFileInfo(_Messenger, _StringLocalizer) { Node = node },
			File = new FfmpegMetadataControlData(_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileInformation_Text), fileItems)
		};
	}

	/// <summary>
	/// Emits four rows in fixed order: frame rate, decoder, date-time, offset. Rows are added even
	/// when their value is null; nothing is filtered here.
	/// </summary>
	private FfmpegMetadataControlData GetGeneralFileMetadata(BaseInputNode node, string? filePath)
	{
		var metadataList = new List<FfmpegMetadataItem>();
		if (string.IsNullOrWhiteSpace(filePath))
		{
			return new FfmpegMetadataControlData(_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegGeneral_FileInformation_Text), metadataList);
		}

		var settings = new GeneralNodeSettingsProvider(node, _TimeZoneProvider.Value, _StringLocalizer);

		var frameRateItem = new FfmpegMetadataItem
		{
			Type = FfmpegMetadataItemType.FileFrameRate,
			Value = settings.InputFrameRate?.ToString(CultureInfo.CurrentCulture)
		};

		metadataList.Add(frameRateItem);

		var decoderItem = new FfmpegMetadataItem
		{
			Type = FfmpegMetadataItemType.FileFormatDecoder,
			Value = settings.DetectedFormat,
		};
		metadataList.Add(decoderItem);

		var fileDateTimeItem = new FfmpegMetadataItem
		{
			Type = FfmpegMetadataItemType.FileDateTime,
			Value = settings.FileDateTime?.ToString(CultureInfo.CurrentCulture)
		};
		metadataList.Add(fileDateTimeItem);

		var fileOffsetItem = new FfmpegMetadataItem
		{
			Type = FfmpegMetadataItemType.FileDateTimeOffset,
			Value = settings.OffsetString
		};
		metadataList.Add(fileOffsetItem);

		return new FfmpegMetadataControlData(_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegGeneral_FileInformation_Text), metadataList);
	}

	/// <summary>
	/// Emits name, address, latitude and longitude rows, each added even when settings supply no
	/// value.
	/// </summary>
	private FfmpegMetadataControlData GetLocationMetadata(BaseInputNode node, string? filePath)
	{
		var metadataList = new List<FfmpegMetadataItem>();
		if (string.IsNullOrWhiteSpace(filePath))
		{
			// file path is needed to locate our file to analysis with FFmpeg
			return new FfmpegMetadataControlData(_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegGeneral_FileInformation_Text), metadataList);
		}

		// LocationSettingsProvider contains logic to process a File's ffmpeg metadata to extract location data
		var settings = new LocationSettingsProvider(node, _TimeZoneProvider.Value.Current);

		var locationNameItem = new FfmpegMetadataItem
		{
			Type = FfmpegMetadataItemType.LocationName,
			Value = settings.LocationName
		};

		var locationAddressItem = new FfmpegMetadataItem
		{
			Type = FfmpegMetadataItemType.LocationAddress,
			Value = settings.LocationAddress
		};

		metadataList.Add(locationNameItem);
		metadataList.Add(locationAddressItem);

		// "F6" with the invariant culture gives six decimals and a dot in any locale, e.g. 51.5
		// becomes "51.500000".
		var latitudeItem = new FfmpegMetadataItem
		{
			Type = FfmpegMetadataItemType.Latitude,
			Value = settings.GpsData?.Latitude.ToString("F6", CultureInfo.InvariantCulture)
		};

		// Capture and push our GPS information
		metadataList.Add(latitudeItem);

		var longitudeItem = new FfmpegMetadataItem
		{
			Type = FfmpegMetadataItemType.Longitude,
			Value = settings.GpsData?.Longitude.ToString("F6", CultureInfo.InvariantCulture)
		};

		metadataList.Add(longitudeItem);

		return new FfmpegMetadataControlData(_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegLocation_FileInformation_Key), metadataList);
	}

	private async Task<(
		IList<FfmpegMetadataItem> fileItems,
		IList<FfmpegMetadatGroupedItem> groupedItems)>
		BuildFileMetadata(
			BaseInputNode node,
			string? filePath,
			FfmpegMetadata metadata,
			bool waitForFileHashes = true)
	{
		var fileItems = new List<FfmpegMetadataItem>();
		var groupedItems = new List<FfmpegMetadatGroupedItem>();
		if (String.IsNullOrWhiteSpace(filePath))
		{
			return (fileItems, groupedItems);
		}

		// A file node with related files lists every non-null related path, and filePath itself is
		// not added. A stream node keeps only related files matching its channel name and stream
		// type. Any other case uses filePath alone.
		var aggregateFiles =
			node is BaseFileInputNode { AggregateInfo.RelatedFiles: { Count: > 0 } } n ?
				n.AggregateInfo.RelatedFiles.Where(a => a.Path is { }).Select(a => a.Path) :
				node is StreamInputNode {FileNode.AggregateInfo.RelatedFiles.Count: > 0} s ?
					s.FileNode.AggregateInfo.RelatedFiles.Where(a => a.Path is { } && a.Channel == s.Stream.ChannelName && a.StreamType == s.Stream.Types).Select(a => a.Path) :
					new[] { filePath }
		;

		// The file count decides the layout: more than one file switches to grouped output.
		var files = aggregateFiles.Select(x => new FileInfo(x)).ToList();
		var hasMultipleFiles = files.Count > 1;

		// The sync warning is built once, and the same instance is added to each file's rows or
		// group.
		FfmpegMetadataItem? syncIssueMessageItem = metadata?.MergedSyncWarning switch
		{
			MergedSyncWarning.AutoSyncDoubleCheck => new()
			{
				Type = FfmpegMetadataItemType.VideoAudioCodec,
				Value = _StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_ValidateSync_Text),
				Warning = _StringLocalizer.GetString(LocalizationKey.InterrogateTab_Warning_SyncStartTimeIssues_Text)
			},
			MergedSyncWarning.MissingFileStartTimes => new()
			{
				Type = FfmpegMetadataItemType.VideoAudioCodec,
				Value = _StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_ValidateSync_Text),
				Warning = _StringLocalizer.GetString(LocalizationKey.InterrogateTab_Warning_SyncNoStartTimeIssues_Text)
			},
			_ => null
		};

		foreach (var fileInfo in files)
		{
			var nameItem = new FfmpegMetadataItem
			{
				Type = FfmpegMetadataItemType.FileName,
				Value = node is IPdfAttachment ?
					typeof(IPdfAttachment).GetLocalizedDisplayName(_StringLocalizer) :
					fileInfo.Name,
			};

			// A missing file reports a size of 0 instead of throwing on Length.
			var sizeItem = new FfmpegMetadataItem
			{
				Type = FfmpegMetadataItemType.FileSize, Value = NativeMethods.StrFormatByteSize(fileInfo.Exists ? fileInfo.Length : 0)
			};

			var md5HashItem = new FfmpegMetadataItem { Type = FfmpegMetadataItemType.FileHashMD5, Value = metadata?.Md5Hash };

			var shaHashItem = new FfmpegMetadataItem { Type = FfmpegMetadataItemType.FileHashSHA256, Value = metadata?.Sha256Hash };

			// Hashing starts when either stored hash is blank or still holds the loading
			// placeholder.
			if (metadata is not null &&
				(NeedsHash(metadata.Md5Hash) || NeedsHash(metadata.Sha256Hash)))
			{
				var hashTask = fileInfo.CalculateHashes(default);

				// Awaited path: results are written back into metadata and into the row items
				// before the rows are returned.
				if (waitForFileHashes)
				{
					var fileHashes = await hashTask.ConfigureAwait(false);

					metadata.Sha256Hash =
						shaHashItem.Value = fileHashes.Sha256;

					metadata.Md5Hash =
						md5HashItem.Value = fileHashes.Md5;
				}
				else
				{
					// Both rows show the loading text for now; because NeedsHash treats that text
					// as missing, a later call recomputes the hashes if the continuation has not
					// yet stored them.
					md5HashItem.Value =
						shaHashItem.Value = _StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Loading_Text);

					// The continuation runs on the thread pool, not the caller's context, and
					// mutates the same item objects already handed to the view model.
					_ = hashTask.ContinueWith(x =>
							{
								metadata.Md5Hash = md5HashItem.Value = x.Result.Md5;
								metadata.Sha256Hash = shaHashItem.Value = x.Result.Sha256;
							},
							TaskScheduler.Default);
				}
			}

			// Single file: flat rows in the order name, size, MD5, SHA-256, then any sync warning.
			if (!hasMultipleFiles)
			{
				fileItems.Add(nameItem);
				fileItems.Add(sizeItem);
				fileItems.Add(md5HashItem);
				fileItems.Add(shaHashItem);

				if (syncIssueMessageItem is not null)
				{
					fileItems.Add(syncIssueMessageItem);
				}
			}
			else
			{
				// Multiple files: the file name becomes the group title instead of a row, and the
				// group holds the remaining rows.
				var grouped = new FfmpegMetadatGroupedItem(nameItem.Value ?? string.Empty);
				grouped.Items.Add(sizeItem);
				grouped.Items.Add(md5HashItem);
				grouped.Items.Add(shaHashItem);

				if (syncIssueMessageItem is not null)
				{
					grouped.Items.Add(syncIssueMessageItem);
				}

				groupedItems.Add(grouped);
			}
		}

		// Only the flat list is filtered; grouped rows are kept exactly as built.
		fileItems.RemoveWhere(m => string.IsNullOrWhiteSpace(m.Value));

		return (fileItems, groupedItems);

		// Comparison ignores case, so the placeholder still counts as missing if stored with
		// different casing.
		bool NeedsHash(string? hash) =>
			string.IsNullOrWhiteSpace(hash) ||
			string.Equals(
				_StringLocalizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Loading_Text),
				hash,
				StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// One section per video and per audio stream of the file; a stream node shows only its own
	/// stream. Rows without a value are left out.
	/// </summary>
	private void BuildVideoAudioMetadata(
		BaseInputNode node,
		VideoFileInfo? currentFile,
		FfmpegMetadata metadata,
		out List<FfmpegMetadataControlData> videoStreams,
		out List<FfmpegMetadataControlData> audioStreams)
	{
		videoStreams = [];
		audioStreams = [];

		// A null Streams collection is treated as empty, so no stream sections are produced.
		IEnumerable<Stream> streams = metadata.Streams ?? [];
		if (node is StreamInputNode streamNode)
		{
			// A stream node shows only the stream whose Index matches its own stream's Index.
			streams = streams.Where(x => x.Index == streamNode.Stream.Index);
		}

		foreach (Stream stream in streams)
		{
			// A blank channel name falls back to the codec type and index, e.g. type video and
			// index 0 give "video 0".
			string title = string.IsNullOrWhiteSpace(stream.ChannelName) ? $"{stream.CodecType} {stream.Index}" : stream.ChannelName;
			if (stream.IsVideo)
			{
				// Dimensions appear only when width is positive. A duration of 90.5 seconds is
				// shown as "00:01:30.5000000". Streams that are neither video nor audio produce no
				// section.
				videoStreams.Add(new FfmpegMetadataControlData(title, Items(
					(FfmpegMetadataItemType.VideoCodec, stream.CodecName),
					(FfmpegMetadataItemType.PixelFormat, stream.PixelFormat),
					(FfmpegMetadataItemType.PixelDimension, stream.Width > 0 ? $"{stream.Width} x {stream.Height}" : null),
					(FfmpegMetadataItemType.VideoStreamFrameRate, FormatFrameRate(stream.RFrameRate)),
					(FfmpegMetadataItemType.VideoStreamAverageFrameRate, FormatFrameRate(stream.AverageFrameRate)),
					(FfmpegMetadataItemType.FrameCount, stream.NumberOfFrames > 0 ? stream.NumberOfFrames.ToString(CultureInfo.CurrentCulture) : null),
					(FfmpegMetadataItemType.Duration, stream.Duration > 0 ? TimeSpan.FromSeconds(stream.Duration).ToString() : null))));
			}
			else if (stream.IsAudio)
			{
				audioStreams.Add(new FfmpegMetadataControlData(title, Items(
					(FfmpegMetadataItemType.AudioCodec, stream.CodecName),
					(FfmpegMetadataItemType.NumChannels, stream.Channels > 0 ? stream.Channels.ToString(CultureInfo.CurrentCulture) : null),
					(FfmpegMetadataItemType.BitRate, stream.BitRate > 0 ? stream.BitRate.ToString(CultureInfo.CurrentCulture) : null),
					(FfmpegMetadataItemType.BitsPerSample, stream.BitsPerSample > 0 ? stream.BitsPerSample.ToString(CultureInfo.CurrentCulture) : null),
					(FfmpegMetadataItemType.SampleFormat, stream.SampleFormat))));
			}
		}

		// Rows whose value is blank are dropped, which also removes frame-rate rows when
		// FormatFrameRate returns an empty string.
		static IList<FfmpegMetadataItem> Items(params (FfmpegMetadataItemType Type, string? Value)[] rows)
			=> rows.Where(x => !string.IsNullOrWhiteSpace(x.Value)).Select(x => new FfmpegMetadataItem { Type = x.Type, Value = x.Value }).ToList();
	}

	/// <summary>
	/// Turns a raw rate ratio into localized text, returning an empty string when the input is
	/// empty or Ratio.Parse yields nothing.
	/// </summary>
	private string FormatFrameRate(string? frameRateRaw)
	{
		if (string.IsNullOrEmpty(frameRateRaw))
		{
			return string.Empty;
		}

		if (Ratio.Parse(frameRateRaw) is not { } ratio)
		{
			return string.Empty;
		}

		// The numerator divided by the denominator is rounded to four decimal places before being
		// passed to the localized format string.
		var parsed = Math.Round(ratio.Numerator / ratio.Denominator, 4);

		return _StringLocalizer.GetString(LocalizationKey.InterrogateTab_FpsAbbrev_StringFormat_Text, parsed);
	}
}
