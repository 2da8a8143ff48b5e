/*
 * Builds a PDF metadata report for a list of entries and writes it to a file path. ExportData
 * checks its arguments, then ExportDataImpl creates the file and writes a definitions card. After
 * that, each entry gets its own page with cards for general, file, stream, location, custom and
 * EXIF data, built from label/value pairs by the Create* helpers and laid out by Card. After the
 * document is written and closed, ExportData can append a signature using the returned export
 * result, and it then announces the file through the messenger.
 */
using System.Globalization;
using System.IO;

using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Execution;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Views.Interrogate;

using Microsoft.Extensions.Logging;

namespace INPUT.Pdf.Metadata;

/// <summary>
/// Manages the PDF export process for metadata entries.
/// </summary>
public class PdfMetadataExportManager
{
	/// <summary>
	/// Each of these four dependencies is assigned once in the constructor and is never null
	/// afterwards.
	/// </summary>
	private ILocalizer Localizer { get; }
	private ILogger<PdfMetadataExportManager> Logger { get; }
	private IPdfService PdfService { get; }
	private IMessenger Messenger { get; }

	/// <summary>
	/// Initializes a new instance of the <see cref="PdfMetadataExportManager"/> class.
	/// </summary>
	/// <param name="localizer">The localizer used to obtain localized strings for metadata export. Cannot be null.</param>
	/// <param name="messenger">The messenger used for sending and receiving messages between components. Cannot be null.</param>
	/// <param name="logger">The logger instance used to log output and diagnostic information. Cannot be null.</param>
	/// <param name="pdfService">The PDF service used to generate PDF documents during export. Cannot be null.</param>
	/// <exception cref="ArgumentNullException">Thrown if <paramref name="localizer"/>, <paramref name="messenger"/>, <paramref name="logger"/>, or <paramref name="pdfService"/> is null.</exception>
	public PdfMetadataExportManager(ILocalizer localizer, IMessenger messenger, ILogger<PdfMetadataExportManager> logger, IPdfService pdfService)
	{
		// Each argument is checked, in the same order as the assignments, and the first null one
		// throws before any later dependency is stored.
		Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
		Logger = logger ?? throw new ArgumentNullException(nameof(logger));
		Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
		PdfService = pdfService ?? throw new ArgumentNullException(nameof(pdfService));
	}

	/// <summary>
	/// Exports a collection of exportable metadata entries to a PDF file at the specified location.
	/// </summary>
	/// <remarks>If an error occurs while writing to the specified file path, the exception is logged and
	/// re-thrown. The resulting PDF can optionally include a digital signature based on the value of
	/// includeSignature.</remarks>
	/// <param name="pdfExportableMetadata">The collection of metadata entries to export. Each entry can include file, location, video, and audio
	/// metadata. Cannot be null.</param>
	/// <param name="filePath">The full path of the PDF file to create. The file will be overwritten if it already exists. Cannot be null or
	/// empty.</param>
	/// <param name="includeSignature">true to append an electronic signature to the exported PDF; otherwise, false.</param>
	/// <param name="progressItem">An object used to report export progress as a percentage value between 0 and 100.</param>
	public void ExportData(
		IReadOnlyList<PdfExportableMetadata> pdfExportableMetadata,
		string filePath,
		bool includeSignature,
		IProgress<int> progressItem)
	{
		// Only IOException is caught here, and it is logged and rethrown. Argument exceptions from
		// the two checks below pass through without being logged.
		try
		{
			ArgumentNullException.ThrowIfNull(pdfExportableMetadata, nameof(pdfExportableMetadata));
			Guard.IsNotNullOrWhiteSpace(filePath, nameof(filePath));

			// The file stream and PDF writer are disposed when ExportDataImpl returns, so the file
			// is already closed when AppendSignature opens it again by path.
			PdfExportResult result = ExportDataImpl(pdfExportableMetadata, filePath, progressItem);

			if (includeSignature)
			{
				PdfService.AppendSignature(new FileInfo(filePath), result);
			}

			// The message is sent only after the document, and the signature if requested, were
			// written without throwing.
			Messenger.Send(new SendOutputToInputFileGroupMessage(filePath, OutputGroup.Other));
		}
		catch (IOException ex)
		{
			Logger.LogError(ex, "Failed to write to file path: {filePath}");
			throw;
		}
	}

	private PdfExportResult ExportDataImpl(IReadOnlyList<PdfExportableMetadata> pdfExportableMetadata, string filePath, IProgress<int> progressItem)
	{
		// This local function gives the same two-column layout as Card, but with only the title
		// row and no data rows. It serves as a section heading above the individual stream cards.
		PdfTable Header(string title) => new(2f, 5f)
		{
			SpacingBefore = 8f,
			SpacingAfter = 4f,
			KeepTogether = true,
			Cells = {
				new PdfTextElement(title, PdfFontStyle.Subtitle),
				new PdfTextElement()
			}
		};

		// The header is uppercased with the current culture. File.Create below overwrites an
		// existing file. The PDF writer is disposed before the stream because using declarations
		// dispose in reverse order.
		PdfDocumentConfiguration configuration = new()
		{
			Header = Localizer
				.GetString(LocalizationKey.MetadataReport_Header_Text)
				.ToUpper(CultureInfo.CurrentCulture)
		};
		using Stream stream = File.Create(filePath);
		using PdfExportManager pdf = new(configuration, stream);

		// The definitions card appears once, before any entry, on the first page.
		pdf.Add(Card(
			Localizer.GetString(LocalizationKey.MetadataReport_Definitions),
			CreateDefinitionsData()
		));

		var count = 0;
		foreach (PdfExportableMetadata data in pdfExportableMetadata)
		{
			// Every entry starts on a new page, so the first entry begins after the definitions
			// page. An empty list produces a document with only the definitions.
			pdf.NewPage();

			pdf.Add(Card(
				Localizer.GetString(LocalizationKey.PdfmetadataExport_General_Text),
				CreateGeneral(data)
			));

			pdf.Add(Card(
				Localizer.GetString(LocalizationKey.PdfmetadataExport_FileData_Text),
				CreateFileData(data)
			));

			// Stream headings and cards are written only when the entry has a stream list.
			if (data.FileMetadata.Streams is not null)
			{
				IReadOnlyList<FfmpegMetadataControlData> streams = data.FileMetadata.Streams;
				// The video and audio filters are applied independently, so a stream that has both
				// codec values ends up in both lists.
				IEnumerable<FfmpegMetadataControlData> videoStreams =
					streams.Where(
						static x =>
							x.GetValue(FfmpegMetadataItemType.VideoCodec) is not null);
				IEnumerable<FfmpegMetadataControlData> audioStreams =
					streams.Where(
						static x =>
							x.GetValue(FfmpegMetadataItemType.AudioCodec) is not null);

				// The filter result is materialized so it is evaluated once for both the Any check
				// and the ordered loop. The heading is written only when at least one stream
				// matched.
				FfmpegMetadataControlData[] videoStreamsArray = [.. videoStreams];
				if (videoStreamsArray.Any())
				{
					pdf.Add(Header(
						Localizer.GetString(LocalizationKey.PdfmetadataExport_VideoStream_Text)
					));
				}
				// Card has already put the empty category cell and a blank cell at positions 0 and
				// 1. The two inserts push those down, so the rows read: stream title, blank, empty
				// category, blank, then the stream's label/value pairs. The card is then wrapped
				// in a one-column table with a border.
				foreach (FfmpegMetadataControlData s in videoStreamsArray.OrderBy(static s => s.Title))
				{
					PdfTable p = Card(
						string.Empty,
						CreateStreams(s)
					);
					p.Cells.Insert(0, PdfParagraphElement.Subtitle(s.Title));
					p.Cells.Insert(1, new PdfParagraphElement());

					pdf.Add(new PdfTable(1)
					{
						Cells = { p },
						BorderThickness = 1
					});
				}

				// Audio streams get the same treatment as video: a heading if any exist, then
				// bordered cards ordered by title.
				FfmpegMetadataControlData[] audioStreamsArray = [.. audioStreams];
				if (audioStreamsArray.Any())
				{
					pdf.Add(Header(
						Localizer.GetString(LocalizationKey.PdfmetadataExport_AudioStream_Text)
					));
				}
				foreach (FfmpegMetadataControlData s in audioStreamsArray.OrderBy(static s => s.Title))
				{
					PdfTable u = Card(
						string.Empty,
						CreateStreams(s)
					);
					u.Cells.Insert(0, PdfParagraphElement.Subtitle(s.Title));
					u.Cells.Insert(1, new PdfParagraphElement());

					pdf.Add(new PdfTable(1)
					{
						Cells = { u },
						BorderThickness = 1
					});
				}
			}
			// ToList makes the lazy CreateLocation run only once, even though Any and Select both
			// read it. For entries that are not file nodes, it yields nothing, so no location card
			// appears.
			IEnumerable<(string Label, string Value)> location = CreateLocation(data).ToList();

			// The card is added only when at least one location value has non-whitespace text.
			// Null values within it are shown as the localized unknown text.
			if (location.Any((pair) => !string.IsNullOrWhiteSpace(pair.Value)))
			{
				pdf.Add(Card(Localizer
						.GetString(LocalizationKey.PdfmetadataExport_Location_Text),
					location.Select(((string Label, string Value) pair) => (pair.Label, pair.Value ?? Localizer.GetString(LocalizationKey.PdfmetadataExport_Unknown_Text))
					)
				));
			}

			// The custom card is always added. With no custom entries, it holds only its heading
			// row.
			pdf.Add(Card(
				Localizer.GetString(LocalizationKey.PdfmetadataExport_Custom_Text),
				CreateCustomData(data)));

			// Tags from all EXIF directories are flattened, in directory order, into
			// name/description pairs in a single card.
			ExifData? exifData = data.ExifData;
			if (exifData is not null)
			{
				string exif = Localizer.GetString(LocalizationKey.NodeMetadata_ExifData);

				pdf.Add(Card(
					exif,
					exifData.Directories
						.SelectMany((d) => d.Tags)
						.Select((t) => (t.Name, t.Description))
				));
			}

			// Integer progress runs from just above 50 up to 100. For example, with 4 entries, the
			// first report is 50 + 100/8 = 62 and the last is 50 + 400/8 = 100.
			progressItem.Report(50 + (++count * 100 / (pdfExportableMetadata.Count * 2)));
		}

		// The result is taken while the writer is still open, after all entries have been added
		// and before disposal.
		return pdf.GetPdfExportResult();
	}

	/// <summary>
	/// Column widths are in a 2:5 ratio. The first row holds the category as a subtitle plus a
	/// blank cell. Each pair then adds a label cell and a body cell, and a null value becomes an
	/// empty string. KeepTogether is set on the table.
	/// </summary>
	internal static PdfTable Card(string category, IEnumerable<(string Label, string Value)> data)
	{
		var table = new PdfTable(2f, 5f)
		{
			SpacingBefore = 8f,
			SpacingAfter = 4f,
			KeepTogether = true
		};

		table.Cells.Add(new PdfTextElement(category, PdfFontStyle.Subtitle));
		table.Cells.Add(new PdfTextElement());

		data.SelectMany(static (pair) => new[]
		{
			new PdfTextElement(pair.Label, PdfFontStyle.Label),
			new PdfTextElement(pair.Value ?? string.Empty, PdfFontStyle.Body)
		}).ForEach((t) => table.Cells.Add(t));

		return table;
	}

	/// <summary>
	/// Rows are yielded only for a file input node with a non-empty original path. Otherwise the
	/// sequence is empty and the file data card shows only its heading. Any missing value is
	/// replaced by the localized unknown text.
	/// </summary>
	private IEnumerable<(string Label, string Value)> CreateFileData(PdfExportableMetadata data)
	{
		if (data.NodeData is BaseFileInputNodeData fid
			&& !string.IsNullOrEmpty(fid.OriginalFilePath))
		{
			yield return (Localizer
					.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileName_Text),
				data.FileMetadata.GetValue(FfmpegMetadataItemType.FileName) ?? Localizer
					.GetString(LocalizationKey.PdfmetadataExport_Unknown_Text));

			yield return (Localizer
					.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileSize_Text),
				data.FileMetadata.GetValue(FfmpegMetadataItemType.FileSize) ?? Localizer
					.GetString(LocalizationKey.PdfmetadataExport_Unknown_Text));

			// The hash label is a localized template filled with the algorithm name. The same key
			// serves both the MD5 and the SHA256 rows.
			yield return (Localizer
					.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, "MD5"),
				data.FileMetadata.GetValue(FfmpegMetadataItemType.FileHashMD5) ??
				Localizer.GetString(LocalizationKey.PdfmetadataExport_Unknown_Text));

			yield return (Localizer
					.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, "SHA256"),
				data.FileMetadata.GetValue(FfmpegMetadataItemType.FileHashSHA256) ?? Localizer
					.GetString(LocalizationKey.PdfmetadataExport_Unknown_Text));
		}
	}
	/// <summary>
	/// Eleven fixed label/definition key pairs are resolved lazily through the localizer, in array
	/// order, each time the sequence is enumerated.
	/// </summary>
	private IEnumerable<(string Label, string Value)> CreateDefinitionsData()
	{
		var data = new ValueTuple<LocalizationKey, LocalizationKey>[11]
		{
			new(LocalizationKey.MetadataReport_FileHash_Label, LocalizationKey.MetadataRport_FileHash_Definition),
			new(LocalizationKey.MetadataReport_StreamHash_Label, LocalizationKey.MetadataReport_StreamHash_Definition),
			new(LocalizationKey.MetadataReport_Codec_Text, LocalizationKey.MetadataReport_Codec_Definition),
			new(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_FrameCount_Text, LocalizationKey.MetadataReport_FrameCount_Definition),
			new(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_PixelDimension_Text, LocalizationKey.MetadataReport_PixelDimension_Definition),
			new(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_PixelFormat_Text, LocalizationKey.MetadataReport_PixelFormat_Definition),
			new(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_FrameRate_Text, LocalizationKey.MetadataReport_FrameRate_Definition),
			new(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_Duration_Text, LocalizationKey.MetadataReport_Duration_Definition),
			new(LocalizationKey.InterrogateTab_FfmpegMetadata_FileSize_Text, LocalizationKey.MetadataReport_FileSize_Definition),
			new(LocalizationKey.MetadataReport_FormatConversion_Label, LocalizationKey.MetadataReport_FormatConversion_Definition),
			new(LocalizationKey.MetadataReport_ExifData_Label, LocalizationKey.MetadataReport_ExifData_Definition),
		};

		foreach ((LocalizationKey label, LocalizationKey definition) in data)
		{
			yield return new(Localizer.GetString(label), Localizer.GetString(definition));
		}
	}

	/// <summary>
	/// When the stream list is present, this yields a single pair whose value is multi-line text
	/// summarizing only the first video stream and the first audio stream. If neither kind exists,
	/// that value is empty. If the stream list is null, nothing is yielded.
	/// </summary>
	private IEnumerable<(string Label, string Value)> CreateGeneral(PdfExportableMetadata data)
	{
		if (data.FileMetadata.Streams is not null)
		{
			IReadOnlyList<FfmpegMetadataControlData> streams = data.FileMetadata.Streams;
			IEnumerable<FfmpegMetadataControlData> videoStreams =
				streams.Where(
					static x =>
						x.GetValue(FfmpegMetadataItemType.VideoCodec) is not null);
			IEnumerable<FfmpegMetadataControlData> audioStreams =
				streams.Where(
					static x =>
						x.GetValue(FfmpegMetadataItemType.AudioCodec) is not null);
			var result = "";
			if (videoStreams.Any())
			{
				result +=
					$"{Localizer.GetString(LocalizationKey.PdfmetadataExport_VideoStream_Text)}\n{GeneralData(
						videoStreams.First(),
						true
					)}";
			}

			if (audioStreams.Any())
			{
				// A newline separates the audio section from the video section only when video
				// text was already written.
				result +=
					$"{(result.Length > 0 ? "\n" : "")}{Localizer.GetString(LocalizationKey.PdfmetadataExport_AudioStream_Text)}\n{GeneralData(
						audioStreams.First(),
						false
					)}";
			}
			yield return (Localizer.GetString(LocalizationKey.PdfmetadataExport_Streams_Text),
				result
			);
		}

		// Builds "label: value" lines with the same fields and conditions as CreateStreams, but
		// joined into one string. The stream hash line comes last and has no trailing newline.
		string GeneralData(FfmpegMetadataControlData stream, bool video)
		{
			var result = "";
			result +=
					$"{Localizer.GetString(LocalizationKey.MetadataReport_StreamType_Text)}: {(video ? Localizer.GetString(LocalizationKey.MetadataReport_Video_Text) : Localizer.GetString(LocalizationKey.MetadataReport_Audio_Text))}\n";

			result +=
					$"{Localizer.GetString(LocalizationKey.MetadataReport_Codec_Text)}: {(video ? stream.GetValue(FfmpegMetadataItemType.VideoCodec) : stream.GetValue(FfmpegMetadataItemType.AudioCodec))}\n";

			var duration = stream.GetValue(FfmpegMetadataItemType.Duration);
			TimeSpan? ts = null;
			// A null or unparsable duration makes TryParse fail, so "-" is shown. The format has a
			// colon before the milliseconds and hh holds only the hours part, so "01:02:03.5"
			// becomes "01:02:03:500" and whole days are not shown.
			if (TimeSpan.TryParse(duration, CultureInfo.InvariantCulture, out TimeSpan tsParsed))
			{
				ts = tsParsed;
			}

			result +=
					$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_Duration_Text)}: {(ts.HasValue ? ts.GetValueOrDefault().ToString("hh\\:mm\\:ss\\:fff", CultureInfo.InvariantCulture) : "-")}\n";

			if (video)
			{
				result +=
					$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_FrameCount_Text)}: {stream.GetValue(FfmpegMetadataItemType.FrameCount) ?? ""}\n";

				result +=
					$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_PixelDimension_Text)}: {stream.GetValue(FfmpegMetadataItemType.PixelDimension) ?? ""}\n";

				// The frame rate and average frame rate lines are written only when they have a
				// value. Unlike the count and dimension fields, they are left out rather than
				// shown empty.
				var frameRate = stream.GetValue(FfmpegMetadataItemType.VideoStreamFrameRate);
				if (frameRate is not null)
				{
					var frameRateValue = frameRate;
					result +=
						$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_FrameRate_Text)}: {frameRateValue}\n";
				}

				var frameAverageRate = stream.GetValue(FfmpegMetadataItemType.VideoStreamAverageFrameRate);
				if (frameAverageRate is not null)
				{
					var frameAverageRateValue = frameAverageRate;
					result +=
						$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_AverageFrameRate_Text)}: {frameAverageRateValue}\n";
				}

				result +=
					$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_PixelFormat_Text)}: {stream.GetValue(FfmpegMetadataItemType.PixelFormat)}\n";
			}
			else
			{
				result +=
					$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_NumChannels_Text)}: {stream.GetValue(FfmpegMetadataItemType.NumChannels) ?? ""}\n";

				result +=
					$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_BitRate_Text)}: {stream.GetValue(FfmpegMetadataItemType.BitRate) ?? ""}\n";

				result +=
					$"{Localizer.GetString(LocalizationKey.MetadataReport_BitsPerSample_Text)}: {stream.GetValue(FfmpegMetadataItemType.BitsPerSample) ?? ""}\n";

				result +=
					$"{Localizer.GetString(LocalizationKey.MetadataReport_SampleFormat_Text)}: {stream.GetValue(FfmpegMetadataItemType.SampleFormat)}\n";
			}

			var streamHash = stream.GetValue(FfmpegMetadataItemType.StreamHash);
			if (streamHash is not null)
			{
				result +=
					$"{Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_StreamHash_Text, "SHA256"
					)}: {streamHash}";
			}

			return result;
		}
	}

	/// <summary>
	/// A stream counts as video when it has a video codec; otherwise all its fields are read as
	/// audio. The pairs come out in a fixed order: type, codec, duration, then the kind-specific
	/// fields, then an optional SHA256 stream hash.
	/// </summary>
	private IEnumerable<(string Label, string Value)> CreateStreams(FfmpegMetadataControlData stream)
	{
		bool video = stream.GetValue(FfmpegMetadataItemType.VideoCodec) is not null;

		yield return (Localizer.GetString(LocalizationKey.MetadataReport_StreamType_Text),
			video
				? Localizer.GetString(LocalizationKey.MetadataReport_Video_Text)
				: Localizer.GetString(LocalizationKey.MetadataReport_Audio_Text));

		yield return (Localizer.GetString(LocalizationKey.MetadataReport_Codec_Text),
			video
				? stream.GetValue(FfmpegMetadataItemType.VideoCodec)
				: stream.GetValue(FfmpegMetadataItemType.AudioCodec));

		var duration = stream.GetValue(FfmpegMetadataItemType.Duration);
		TimeSpan? ts = null;
		// This parses the duration the same way as GeneralData, so the stream cards and the
		// general summary show identical duration text.
		if (TimeSpan.TryParse(duration, CultureInfo.InvariantCulture, out TimeSpan tsParsed))
		{
			ts = tsParsed;
		}

		yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_Duration_Text),
			ts.HasValue
				? ts.GetValueOrDefault().ToString("hh\\:mm\\:ss\\:fff", CultureInfo.InvariantCulture)
				: "-");

		if (video)
		{
			yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_FrameCount_Text),
				stream.GetValue(FfmpegMetadataItemType.FrameCount) ?? "");

			yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_PixelDimension_Text),
				stream.GetValue(FfmpegMetadataItemType.PixelDimension) ?? "");

			// Frame rate rows are yielded only when present, so a card can have fewer rows than
			// the definitions list suggests.
			var frameRate = stream.GetValue(FfmpegMetadataItemType.VideoStreamFrameRate);
			if (frameRate is not null)
			{
				yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_FrameRate_Text),
					frameRate);
			}

			var frameAverageRate = stream.GetValue(FfmpegMetadataItemType.VideoStreamAverageFrameRate);
			if (frameAverageRate is not null)
			{
				yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_AverageFrameRate_Text),
					frameAverageRate);
			}

			yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_VideoStream_PixelFormat_Text),
				stream.GetValue(FfmpegMetadataItemType.PixelFormat));
		}
		else
		{
			yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_NumChannels_Text),
				stream.GetValue(FfmpegMetadataItemType.NumChannels) ?? "");

			yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_AudioStream_BitRate_Text),
				stream.GetValue(FfmpegMetadataItemType.BitRate) ?? "");

			yield return (Localizer.GetString(LocalizationKey.MetadataReport_BitsPerSample_Text),
				stream.GetValue(FfmpegMetadataItemType.BitsPerSample) ?? "");

			yield return (Localizer.GetString(LocalizationKey.MetadataReport_SampleFormat_Text),
				stream.GetValue(FfmpegMetadataItemType.SampleFormat));
		}

		// The hash row is left out when no stream hash exists, instead of showing an empty value.
		var streamHash = stream.GetValue(FfmpegMetadataItemType.StreamHash);
		if (streamHash is not null)
		{
			yield return (Localizer.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_StreamHash_Text, "SHA256"),
				streamHash);
		}
	}

	/// <summary>
	/// For file input nodes, this always yields four pairs whose values may be null. The caller
	/// decides whether to show the card and fills in the unknown text where a value is null.
	/// </summary>
	private IEnumerable<(string Label, string Value)> CreateLocation(PdfExportableMetadata data)
	{
		if (data.NodeData is BaseFileInputNodeData)
		{
			yield return (FfmpegMetadataItemType.LocationName
					.GetLocalizedDisplayName(Localizer),
				data.LocationMetadata.GetValue(FfmpegMetadataItemType.LocationName));

			yield return (FfmpegMetadataItemType.LocationAddress
					.GetLocalizedDisplayName(Localizer),
				data.LocationMetadata.GetValue(FfmpegMetadataItemType.LocationAddress));

			yield return (FfmpegMetadataItemType.Latitude
					.GetLocalizedDisplayName(Localizer),
				data.LocationMetadata.GetValue(FfmpegMetadataItemType.Latitude));

			yield return (FfmpegMetadataItemType.Longitude
					.GetLocalizedDisplayName(Localizer),
				data.LocationMetadata.GetValue(FfmpegMetadataItemType.Longitude));
		}
	}

	/// <summary>
	/// Keys are used as they are, in the custom metadata's order. A null value stays null here and
	/// becomes an empty string in Card.
	/// </summary>
	internal static IEnumerable<(string Label, string Value)> CreateCustomData(PdfExportableMetadata data)
	{
		foreach (MetadataEntry item in data.CustomMetadata)
		{
			yield return (item.Key, item.Value?.ToString());
		}
	}
}
