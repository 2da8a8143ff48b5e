/*
 * Manages narrative report templates. A template is either a plain .docx or a zip holding a Word
 * document, an optional diagram text and an optional PNG thumbnail. Templates lists the files in a
 * templates folder. LoadTemplate and OpenFile read a file through ReadTemplate into a new report
 * node, add it to the reports group, select it and send a RequestReportMessage. SaveTemplate asks
 * for a path and writes the report back as a zip. The entry-name constants keep the reader and the
 * writer using the same archive layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using INPUT.Interfaces;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using System.IO.Compression;
using System.IO.Enumeration;
using System.IO.Packaging;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Models;
using INPUT.Properties;

namespace INPUT.ViewModels.NarrativeReport;
public partial class TemplateManager : ObservableObject
{
	#region Constants

	/// <summary>
	/// Entry names inside a template zip, used by both ReadTemplate and the save helpers, so
	/// renaming one affects both directions.
	/// </summary>
	private const string DocumentName = "Document.docx";
	private const string DiagramName = "Diagram.dgm";
	private const string ThumbnailName = "Thumbnail.png";

	#endregion

	#region Fields
	
	private readonly IDialogService _DialogService;
	private readonly ILocalizer _StringLocalizer;
	private readonly IFileList _FileList;
	private readonly IMessenger _Messenger;

	#endregion

	#region Properties
	
	/// <summary>
	/// Rebuilt on every read, re-enumerating the folder. Blank always comes first, followed by the
	/// .zip and .docx files sorted by display name. The regex greedily removes everything up to and
	/// including the last occurrence of the example prefix, then the extension is dropped; with
	/// prefix P, "xPfoo.zip" is listed as "foo".
	/// </summary>
	public IReadOnlyList<ReportTemplate> Templates =>
		new[] {ReportTemplate.Blank}
			.Concat(
				TemplatesDirectory
					.EnumerateFiles("*", SearchOption.TopDirectoryOnly)
					.Where(fi => FileSystemName.MatchesSimpleExpression("*.zip".AsSpan(), fi.Name) ||
					             FileSystemName.MatchesSimpleExpression("*.docx".AsSpan(), fi.Name))
					.Select(x =>
						new ReportTemplate(
							Path.ChangeExtension(
								Regex.Replace(x.Name, @".*" + Regex.Escape(ExampleTemplatePrefix), string.Empty), null),
							x))
					.OrderBy(x => x.Name))
			.ToList();

	private string ExampleTemplatePrefix => _StringLocalizer.GetString(LocalizationKey.Template_ExampleTemplatePrefix_StringFormat_Text);

	/// <summary>
	/// A new instance is built per access, so callers such as WithExtension never share state.
	/// </summary>
	private DialogData DialogData => new(Array.Empty<string>())
	{
		InitialDirectory = TemplatesDirectory.FullName,
		Filters = new FilterData[] {("Journey Templates Files", "*.zip;*.docx")}
	};

	public DirectoryInfo TemplatesDirectory { get; set; } = new(PathManager.TemplatesPath);
	
	#endregion

	#region Commands

	[RelayCommand]
	private async Task LoadTemplate(ReportTemplate template)
	{
		Guard.IsNotNull(template);

		// ConfigureAwait(true) resumes on the captured context, so the report is added to the
		// group and selected on the same context as the command that started it.
		var report = await ReadTemplate(template.File).ConfigureAwait(true);

		report.Name = template.Name;
		_FileList.ReportsGroup(_StringLocalizer).Children.Add(report);
		_FileList.SetSelectedNodes(report);
		_Messenger.Send(new RequestReportMessage(report));
	}

	[RelayCommand]
	private async Task OpenFile(string name)
	{
		// A cancelled dialog yields null, which ends the command without loading anything.
		var file = _DialogService.GetFileFromUser(DialogData.WithExtension("Journey Templates Files", "zip;docx"));
		if (file?.FullName is null)
		{
			return;
		}
		
		var template = new ReportTemplate(name, file);
		await LoadTemplate(template).ConfigureAwait(false);
	}
	#endregion
	
	public TemplateManager(IDialogService dialogService, ILocalizer stringLocalizer, IFileList fileList, IMessenger messenger)
	{
		_DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
		_StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
		_FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
		_Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
	}

	public static async Task<BitmapImage?> GetPreview(FileInfo file)
	{
		// The zip is opened and decoded on the thread pool. This returns null when the file is
		// null, when IsZipFile is false, or when no thumbnail entry exists.
		return file is not null && file.IsZipFile()
			? await Task.Run(async () =>
			{
				using var stream = file.OpenRead();
				using var archive = new ZipArchive(stream, ZipArchiveMode.Read);

				var thumbnailEntry = archive.GetEntry(ThumbnailName);
				if (thumbnailEntry is null)
				{
					return null;
				}

				using var memoryStream = new MemoryStream();
				using var entryStream = thumbnailEntry.Open();
				await entryStream.CopyToAsync(memoryStream).ConfigureAwait(false);

				memoryStream.Position = 0;
				var bitmap = new BitmapImage();
				bitmap.BeginInit();
				// OnLoad decodes the whole stream during EndInit, so disposing memoryStream
				// afterwards is fine. Freeze lets the bitmap be used off the thread that created
				// it.
				bitmap.CacheOption = BitmapCacheOption.OnLoad;
				bitmap.StreamSource = memoryStream;
				bitmap.EndInit();
				bitmap.Freeze();

				return bitmap;
			}).ConfigureAwait(false) : null;
	}
	
	public async Task SaveTemplate(NarrativeReportNode report, PdfThumbnail? thumbnail)
	{
		var path = await _DialogService.GetFileSavePath(DialogData).ConfigureAwait(false);
		if (string.IsNullOrEmpty(path))
		{
			return;
		}

		var file = new FileInfo(path);
		// Refuses names that start with the example prefix, which is the same prefix Templates
		// strips from display names, and shows an error dialog instead.
		if (file.Name.StartsWith(ExampleTemplatePrefix, StringComparison.CurrentCulture))
		{
			await _DialogService.ShowMessageAsync(
				_StringLocalizer.GetString(LocalizationKey.Template_SaveError_Dialog_Title_Text),
				_StringLocalizer.GetString(LocalizationKey.Template_SaveError_Dialog_Message_Text)).ConfigureAwait(false);
			return;
		}

		// Any extension other than ".zip" is kept and ".zip" is appended, so "a.docx" is saved as
		// "a.docx.zip". A name with no extension is written as is.
		if (!string.IsNullOrEmpty(file.Extension) && file.Extension != ".zip")
		{
			file = new FileInfo($"{path}.zip");
		}

		await SaveTemplate(report, file, thumbnail).ConfigureAwait(false);
	}

	internal static async Task<NarrativeReportNode> ReadTemplate(FileInfo file)
	{
		var report = new NarrativeReportNode();
		// Anything rejected here becomes an empty report, with DocxData and DiagramData left at
		// their defaults.
		if (file is null || !file.IsZipFile())
		{
			return report;
		}
		var docxBytes = Array.Empty<byte>();
		string? diagram = null;
		// For a zip, a missing document entry leaves DocxData as an empty array and a missing
		// diagram entry leaves DiagramData null.
		if (FileSystemName.MatchesSimpleExpression("*.zip".AsSpan(), file.Name))
		{
			using var stream = file.OpenRead();
			using var archive = new ZipArchive(stream, ZipArchiveMode.Read);

			var documentEntry = archive.GetEntry(DocumentName);
			if (documentEntry is not null)
			{
				using var documentStream = documentEntry.Open();
				using var memoryStream = new MemoryStream();
				await documentStream.CopyToAsync(memoryStream).ConfigureAwait(false);
				docxBytes = memoryStream.ToArray();
			}

			// Don't error if Diagram.dgm doesn't exist
			var diagramEntry = archive.GetEntry(DiagramName);
			if (diagramEntry is not null)
			{
				using var reader = new StreamReader(diagramEntry.Open());
				diagram = reader.ReadToEnd();
			}
		}
		else if (FileSystemName.MatchesSimpleExpression("*.docx".AsSpan(), file.Name))
		{
			// For a .docx, the package is opened only to check that it has parts. The raw file
			// bytes are then stored unchanged.
			using var package = Package.Open(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
			if (package.GetParts().Any())
			{
				docxBytes = File.ReadAllBytes(file.FullName);
			}
		}

		report.DocxData = docxBytes;
		report.DiagramData = diagram;

		return report;
	}
	
	private static async Task SaveTemplate(NarrativeReportNode report, FileInfo file, PdfThumbnail? thumbnail)
	{
		// FileMode.Create overwrites an existing file. The thumbnail is awaited inside the using
		// block because the archive must still be open; its central directory is written when it
		// is disposed.
		using (var fileStream = file.Open(FileMode.Create, FileAccess.Write, FileShare.None))
		using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
		{
			SaveDocx(archive, report.DocxData);
			SaveDiagram(archive, report.DiagramData);
			await SaveThumbnail(archive, thumbnail).ConfigureAwait(false);
		}
	}

	internal static void SaveDocx(ZipArchive archive, IList<byte> bytes)
	{
		using var documentStream = archive.CreateEntry(DocumentName).Open();
		// A byte[] is written directly and a List<byte> through its span without copying. Any
		// other non-null list is copied; a null list matches no arm and throws
		// SwitchExpressionException.
		documentStream.Write(bytes switch
		{
			byte[] array => array,
			List<byte> list => list.AsSpan(),
			not null => bytes.ToArray(),
		});
	}

	internal static void SaveDiagram(ZipArchive archive, string diagram)
	{
		using var diagramStream = archive.CreateEntry(DiagramName).Open();
		using var writer = new StreamWriter(diagramStream);
		// A null diagram writes nothing, so the entry is still created but empty, and reading it
		// back gives "" rather than null.
		writer.Write(diagram);
	}

	private static async Task SaveThumbnail(ZipArchive archive, PdfThumbnail? thumbnail)
	{
		// The thumbnail entry is created only when an image exists; otherwise GetPreview later
		// returns null for this file.
		if (thumbnail is not null)
		{
			var image = await thumbnail.GetImageAsync().ConfigureAwait(false);
			if (image is not null)
			{
				using var memoryStream = new MemoryStream();
				var pngEncoder = new PngBitmapEncoder();
				pngEncoder.Frames.Add(BitmapFrame.Create(image));
				pngEncoder.Save(memoryStream);
				// The position is rewound after encoding so the copy starts from the first PNG
				// byte instead of the end.
				memoryStream.Position = 0;

				using var outputStream = archive.CreateEntry(ThumbnailName).Open();
				await memoryStream.CopyToAsync(outputStream).ConfigureAwait(false);
			}
		}
	}
}
