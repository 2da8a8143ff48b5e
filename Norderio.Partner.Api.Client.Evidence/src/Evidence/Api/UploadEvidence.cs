/*
 * Builds the request objects for uploading one piece of evidence with one file.
 * UploadEvidenceMetadata turns caller-facing fields into create-evidence metadata, and
 * UploadEvidenceFileData turns a file and its MIME type into an attach-file request.
 * UploadEvidenceRequest combines both and builds the create, attach, complete-file and
 * complete-evidence requests all at once in its constructor. All four requests share one ingestion
 * key string, which ties them to the same upload.
 */
namespace Norderio.Partner.Api.Client.Evidence.Api;

using Norderio.Partner.Api.Client.Evidence.Model;

public record UploadEvidenceResponse(
    CompleteEvidence200Response? CompleteEvidenceResponse,
    Guid EvidenceId );

public class UploadEvidenceMetadata
{
    public UploadEvidenceMetadata(string title, Guid ownerId, DateTime recordedOn )
    {
        Title = title;
        OwnerId = ownerId;
        RecordedOn = recordedOn;
    }

    public string Title { get; }

    public Guid OwnerId { get; }

    public DateTime RecordedOn { get; }

    public string? Description { get; init; }

    public string? ExternalId { get; init; }

    public List<string>? Tags { get; init; }

    public List<string>? Categories { get; init; }

    public List<Poi>? Gps { get; init; }

    public List<CasesInner>? Cases { get; init; }

    public List<NotesInner>? Notes { get; init; }

    public CreateEvidenceRequestMetadata CreateRequestMetadata()
    {
        // Optional fields left null stay null in the request rather than becoming empty objects or
        // lists; categories follow the same rule below.
        var externalId = this.ExternalId is not null ? new CreateEvidenceRequestMetadataExternalId( this.ExternalId ) : null;
        var tags = this.Tags is not null ? this.Tags.Select( static t => new TagsIngestionInner( t ) ).ToList() : null;
        var gps = this.Gps is not null ? new CreateEvidenceRequestMetadataGps( this.Gps ) : null;

        // The owner is sent as the Guid's string form, nested as actor, owner and user.
        var relationships = new CreateEvidenceRequestMetadataRelationships(
            new CreateEvidenceRequestMetadataRelationshipsActor(
                new Owner( new User( this.OwnerId.ToString() ) ) ) );

        return new CreateEvidenceRequestMetadata(
            @title: this.Title,
            @description: this.Description,
            @externalId: externalId,
            @recordedOn: this.RecordedOn,
            @categories: this.Categories?.Select( static c => new IngestionCategoriesInner( c ) ).ToList(),
            @tags: tags,
            @gps: gps,
            @relationships: relationships );
    }
}

public class UploadEvidenceFileData
{
    public UploadEvidenceFileData(
        FileInfo fileInfo,
        string mimeType,
        decimal? duration = null,
        List<string>? markers = null )
    {
        this.FileInfo = fileInfo ?? throw new ArgumentNullException( nameof( fileInfo ) );
        this.FileName = fileInfo.Name;
        // Duration and markers go into MediaType only here, so later init assignments to Duration
        // or Markers do not change the media type sent.
        this.Markers = markers;
        this.Duration = duration;

        this.MimeType = mimeType ?? throw new ArgumentNullException( nameof( mimeType ) );

        // Any MIME type containing "video" in any letter case, such as "video/mp4", becomes a
        // video media type with duration and markers; "application/pdf" becomes the other type
        // with only the MIME type.
        if( mimeType.ToUpperInvariant()
            .Contains( "VIDEO", StringComparison.InvariantCulture ) )
        {
            this.MediaType = new AttachFileRequestMediaType(
                new MediaTypeVideo( new MediaTypeVideoVideo( mimeType, duration, markers ) ) );
        }
        else
        {
            this.MediaType = new AttachFileRequestMediaType( new MediaTypeOther( new MediaTypeOtherOther( mimeType ) ) );
        }
    }

    private AttachFileRequestMediaType MediaType { get; }

    private string FileName { get; init; }

    public decimal? Duration { get; init; }

    public IReadOnlyList<string>? Markers { get; init; }

    public FileInfo FileInfo { get; }

    public string MimeType { get; }

    /// <summary>
    /// The file length is read from FileInfo at this call, not when the object is constructed.
    /// </summary>
    public AttachFileRequest CreateAttachFileRequest( string ingestionKey )
    {
        return new AttachFileRequest(
            new CreateEvidenceRequestIngestion( ingestionKey ), this.FileName, this.FileInfo.Length,
            @mediaType: this.MediaType );
    }
}

public class UploadEvidenceRequest
{
    public UploadEvidenceRequest(
        UploadEvidenceMetadata metadata,
        UploadEvidenceFileData filedata,
        Guid? ingestionKey = null )
    {
        if( metadata is null ) throw new ArgumentNullException( nameof( metadata ) );
        if( filedata is null ) throw new ArgumentNullException( nameof( filedata ) );
        this.Filedata = filedata;
        // A supplied key is used as is; otherwise a new one is generated and exposed through
        // IngestionKey so the caller can read it.
        this.IngestionKey = ingestionKey ?? Guid.NewGuid();

        var ingestionKeyString = this.IngestionKey.ToString();

        this.CreateEvidenceRequest = new CreateEvidenceRequest(
            ingestion: new CreateEvidenceRequestIngestion( ingestionKeyString ),
            metadata: metadata.CreateRequestMetadata() );

        // Each request wraps the same key string in its own ingestion object.
        this.AttachFileRequest = filedata.CreateAttachFileRequest( ingestionKeyString );

        // Metadata is built a second time, giving this request its own instance; cases and notes
        // are sent only in the complete-evidence request.
        this.CompleteEvidenceRequest = new CompleteEvidenceRequest(
            new CreateEvidenceRequestIngestion( ingestionKeyString ),
            metadata.CreateRequestMetadata(),
            metadata.Cases,
            metadata.Notes );

        this.CompleteFileRequest = new CompleteFileRequest(
            new CreateEvidenceRequestIngestion( ingestionKeyString ) );
    }

    internal UploadEvidenceFileData Filedata { get; }

    public System.Guid IngestionKey { get; }

    internal CreateEvidenceRequest? CreateEvidenceRequest { get; }

    internal CompleteEvidenceRequest CompleteEvidenceRequest { get; }

    internal AttachFileRequest AttachFileRequest { get; }

    internal CompleteFileRequest CompleteFileRequest { get; }
}
