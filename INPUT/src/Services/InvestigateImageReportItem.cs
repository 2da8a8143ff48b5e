using System.IO;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.Extensions;
using INPUT.Properties;
using INPUT.Pdf.ImageReports;
using INPUT.Services;

namespace INPUT.Services;

/// <summary>
/// Report entry for one input node: supplies its preview image bytes and the document attached
/// alongside it.
/// </summary>
public class InvestigateImageReportItem : ImageReportItemBase
{
	private readonly IInputNode _Node;
	private readonly IFileLoader _Loader;
	private readonly ITempFileManager _TempFileManager;
	private readonly IBitmapService _BitmapService;
	private readonly IFileList _FileList;
	private readonly ILocalizer _StringLocalizer;
	private readonly IPdfAttachmentOutputProcessor _PdfInputNodeProcessor;
	private string? _EmbeddedItemPath;


	public Metadata NodeMetadata { get; }
	public override string EmbeddedFileName
	{
		get
		{
			// Until the node has been processed into a document there is no extension to append,
			// so the bare display name is used.
			if (_EmbeddedItemPath is null)
			{
				return _Node.GetDisplayName(_StringLocalizer);
			}
			var extension = new FileInfo(_EmbeddedItemPath).Extension;
			return _Node.GetDisplayName(_StringLocalizer) + extension;
		}
	}

	/// <summary>
	/// The metadata is cloned so that later edits to the node do not alter this report entry.
	/// </summary>
	public InvestigateImageReportItem(BaseInputNode node, IFileLoader loader, ITempFileManager tempFileManager, IBitmapService bitmapService, IFileList fileList, ILocalizer stringLocalizer, IPdfAttachmentOutputProcessor pdfInputNodeProcessor) : base(node.NodeMetadata.Clone())
	{
		_Node = node ?? throw new ArgumentNullException(nameof(node));
		NodeMetadata = Metadata;
		_Loader = loader ?? throw new ArgumentNullException(nameof(loader));
		_TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
		_BitmapService = bitmapService ?? throw new ArgumentNullException(nameof(bitmapService));
		_FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
		_StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
		_PdfInputNodeProcessor = pdfInputNodeProcessor ?? throw new ArgumentNullException(nameof(pdfInputNodeProcessor));
	}

	// Do not delete the source file of a file node that is being used
	// as its own preview image
	private bool ShouldDeletePreviewImage(string filePath) =>
		_Node is not FileInputNode node ||
		node.FilePath != filePath;

	/// <summary>
	/// Checks whether the file node refers to an actual image, which is attached
	/// to the report directly as its own thumbnail.
	/// </summary>
	/// <param name="fileInputNode"></param>
	private bool IsImageItem(FileInputNode fileInputNode) =>
		fileInputNode.FilePath is string filePath &&
			new FileInfo(filePath).Extension.IsImageExtension();



	/// <summary>
	/// Load the source file if it's being rendered to the report as it's own thumbnail.
	/// Otherwise the node is processed into an embedded document once, and the path
	/// of that document is kept for later calls.
	/// </summary>
	public override async Task<string> GetEmbeddedItemPathAsync()
	{
		// Image files are attached as themselves, so no document is generated and the cached path
		// stays unset.
		if (_Node is FileInputNode fileInputNode)
		{
			if (IsImageItem(fileInputNode))
			{
				return fileInputNode.FilePath;
			}
		}

		// Processing runs only once; later calls reuse the stored path.
		if (_EmbeddedItemPath is null)
		{
			_EmbeddedItemPath = await _PdfInputNodeProcessor.ProcessInputNode(_Node, CancellationToken.None).ConfigureAwait(false);
		}
		return _EmbeddedItemPath;
	}

	/// <summary>
	/// Provide the bytes of the item's preview image to the report writer,
	/// if the image is generated here, delete it after reading it.
	/// </summary>
	public override async Task<ReadOnlyMemory<byte>> GetImageDataAsync()
	{
		// The path may be a temporary file made just for this call, or the node's own source file.
		var location = await _Node.GetNodePreviewImagePath(_BitmapService, false, _FileList, _TempFileManager, _Loader).ConfigureAwait(false);
		if (string.IsNullOrEmpty(location))
		{
			throw new InvalidOperationException($"Could not find a preview image available for node {NodeMetadata}");
		}

		try
		{
			return await File.ReadAllBytesAsync(location).ConfigureAwait(false);
		}
		finally
		{
			// Runs even if reading fails, so a generated preview is never left behind; a source
			// file used as its own preview is kept.
			if (ShouldDeletePreviewImage(location))
			{
				File.Delete(location);
			}
		}
	}
}
