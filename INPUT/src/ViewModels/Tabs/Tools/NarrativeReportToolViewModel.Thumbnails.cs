using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.ViewModels.NarrativeReport;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Windows.Data.Pdf;
using Windows.Storage.Streams;
using System.IO;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class NarrativeReportToolViewModel : ObservableRecipient, IRecipient<InputRemovedMessage>, IRecipient<NewProjectMessage>, IRecipient<RemoveAppendPdfItemMessage>
{
	/// <summary>
	/// Generates a PDF document into a new file in a directory and updates the displayed PDF document.
	/// </summary>
	/// <param name="directory">The directory in which the PDF file is created.</param>
	/// <returns>
	/// A task that represents the asynchronous operation.
	/// </returns>
	private async Task UpdatePdfDocumentAsync(DirectoryInfo directory)
	{
		string filePath = directory.NewRandomFile().FullName;
		await GeneratePdf(new PdfGenerationInfo(filePath)).ConfigureAwait(false);
		using Stream source = File.OpenRead(filePath);
		using IRandomAccessStream destination = source.AsRandomAccessStream();
		// The stream is opened and loaded after GeneratePdf completes, so the file read is the
		// fully written report; the using declarations keep both streams open until the method
		// returns.
		PdfDocument loadedDocument = await PdfDocument.LoadFromStreamAsync(destination);
		// The loaded document is assigned through the dispatcher because the field backs the UI,
		// which must only be touched on the UI thread.
		await _Dispatcher.InvokeAsync(() => document = loadedDocument).ConfigureAwait(false);
	}
	/// <summary>
	/// Generates a collection of PDF thumbnails for a given PDF document.
	/// </summary>
	/// <param name="document">The PDF document for which to generate thumbnails.</param>
	/// <returns>An enumeration of the generated PDF thumbnails.</returns>
	internal static async IAsyncEnumerable<PdfThumbnail> GeneratePdfThumbnailsAsync(PdfDocument document)
	{
		// PDF page numbers here start at 1, so a document with 3 pages yields thumbnails 1, 2 and
		// 3; an empty document yields none.
		foreach (var pageNumber in Enumerable.Range(1, (int)document.PageCount))
		{
			var pdfThumbnail = new PdfThumbnail(document, pageNumber);
			// Each image is loaded before the thumbnail is yielded, so consumers receive
			// thumbnails ready to display, one page at a time.
			await pdfThumbnail.GetImageAsync().ConfigureAwait(true);
			yield return pdfThumbnail;
		}
	}
	private bool IsShapeFontSize(FontSize x)
	{
		return x.Value.Equals(ShapeFontSize);
	}
	private bool IsFontSize(FontSize x)
	{
		// FontSize is rounded to the nearest integer before comparison, so 11.6 matches a size of
		// 12.
		return x.Size == (int)Math.Round(FontSize);
	}
	private bool ShouldPerformThumbnailOperations()
	{
		return ShouldRefreshThumbnails;
	}
}
