/*
 * Handles a PDF file input node whose embedded attachments appear as its child nodes. Attachments
 * load lazily: expanding the node calls LoadAttachments. That method uses an atomic flag to fetch
 * from the PDF service at most once, then fills the list and raises a change notification. If
 * anything in the expansion path throws, the flag is cleared so the next expansion tries again.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Services.FileMetadata;
using Newtonsoft.Json;
using INPUT.Properties;
using INPUT.Services;
namespace INPUT.ViewModels.Nodes;

using System.Collections.Generic;
using INPUT.Lib;

public class PdfFileInputNode : FileInputNode
{
    private readonly List<IPdfAttachment> _Attachments = [];
    /// <summary>
    /// Set to 1 by the first LoadAttachments call and set back to 0 only when OnExpanded catches an
    /// exception.
    /// </summary>
    private int _AttachmentsLoaded;

    private IPdfService PdfService { get; }

    /// <summary>
    /// Stays empty until LoadAttachments has finished adding the service's results.
    /// </summary>
    public override IEnumerable<INode> Children => Attachments;

    public bool HasAttachments
    {
        // Before loading, the list is empty, so the service is asked whether the file has embedded
        // attachments at all.
        get { return Attachments.Count > 0 || PdfService.HasEmbeddedAttachments(this); }
    }

    [JsonIgnore]
    public IReadOnlyList<IPdfAttachment> Attachments
    {
        get { return _Attachments; }
    }

    /// <summary>
    /// Used by JSON deserialization: starts with an empty path and resolves every service from
    /// Locator.
    /// </summary>
    [JsonConstructor]
    private PdfFileInputNode()
        : this(
            string.Empty,
            Locator.GetRequiredService<ILocalizer>(),
            Locator.GetRequiredService<IMessenger>(),
            Locator.GetRequiredService<IPreProcessFileService>(),
            Locator.GetRequiredService<IFileMetadataService>(),
            Locator.GetRequiredService<IPdfService>()
        ) { }

    public PdfFileInputNode(
        string filePath,
        ILocalizer stringLocalizer,
        IMessenger messenger,
        IPreProcessFileService preProcessFileService,
        IFileMetadataService fileMetadataService,
        IPdfService pdfService
    )
        : base(filePath, stringLocalizer, messenger, preProcessFileService, fileMetadataService)
    {
        PdfService = pdfService ?? throw new ArgumentNullException(nameof(pdfService));
        ContentType = Lib.NodeData.ContentType.Pdf;
    }

    public async ValueTask LoadAttachments()
    {
        // Exchange stores 1 and returns the old value, so only the first caller sees 0 and
        // continues. Later or overlapping calls return at once, even while the first is still
        // awaiting the service.
        if (Interlocked.Exchange(ref _AttachmentsLoaded, 1) != 0)
        {
            return;
        }

        // The lines after this resume on the calling context, so the list and notifications stay on its thread.
        var attachments = await PdfService.LoadEmbeddedAttachments(this);
        _Attachments.AddRange(attachments);
        // The tree item is opened only when at least one attachment was found.
        IsItemExpanded = attachments.Count > 0;
        OnPropertyChanged(nameof(Attachments));
    }

    /// <summary>
    /// An async void override, so exceptions are handled here rather than passed to the caller.
    /// </summary>
    protected override async void OnExpanded(bool isExpanded)
    {
        try
        {
            base.OnExpanded(isExpanded);

            if (isExpanded)
            {
                await LoadAttachments();
            }
        }
        catch
        {
            // This also runs when base.OnExpanded throws, so any failure lets a later expansion
            // retry loading.
            _AttachmentsLoaded = 0;
        }
    }
}
