using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.Models;

/// <summary>
/// Immutable, framework‑agnostic strong type for file id.
/// </summary>
public readonly record struct EcomEvidenceReference
{
	/// <summary>
	/// Constructor that includes the <paramref name="EvidenceId"/> which is the canonical id, typically all that is needed to select an
	/// eCOM evidence item (no file precision).
	/// </summary>
	/// <param name="EvidenceId"></param>
	public EcomEvidenceReference(Guid EvidenceId)
	{
		// Only the evidence id is set here; the partner and file ids stay null, so IsValid is
		// false for this shape.
		this.EvidenceId = EvidenceId;
		// Name is set to empty rather than left null, and the full constructor inherits this
		// through the chained call.
		Name = string.Empty;
	}

	/// <summary>
	/// Full constructor that include agency (<paramref name="agencyId"/>), <paramref name="evidenceId"/>, file (<paramref name="fileId"/>)
	/// and <paramref name="streamingFileId"/> which is the streaming mp4 of the originally uploaded <paramref name="fileId"/>.
	/// </summary>
	/// <param name="agencyId">The eCOM agency (partner) id.</param>
	/// <param name="evidenceId">The eCOM evidence object id.</param>
	/// <param name="fileId">The eCOM file id.</param>
	/// <param name="streamingFileId">The eCOM streaming file id..</param>
	public EcomEvidenceReference(Guid agencyId, Guid evidenceId, Guid fileId, Guid? streamingFileId = null) : this(evidenceId)
	{
		PartnerId = agencyId;
		OriginalFileId = fileId;
		// With no streaming id, the original file id doubles as the streaming id, so FileId is
		// never null after this constructor.
		StreamingFileId = streamingFileId ?? fileId;
	}

	/// <summary>
	/// Gets the eCOM object id handle.
	/// </summary>
	public Guid EvidenceId { get; init; }

	/// <summary>
	/// Gets the eCOM agency (tenant) id. Can be null if agency is not set.
	/// </summary>
	public Guid? PartnerId { get; init; }

	/// <summary>
	/// Gets the original eCOM uploaded file id. Can be null if agency or evidence is not set.
	/// </summary>
	public Guid? OriginalFileId { get; init; }

	/// <summary>
	/// Gets the streaming file id, the mp4 version, of this eCOM uploaded file id.
	/// </summary>
	public Guid? StreamingFileId { get; init; }

	/// <summary>
	/// Gets an arbitrary size in bytes, can typically be size of the original file.
	/// </summary>
	public long? Size { get; init; }

	/// <summary>
	/// Gets an effective file id typically streaming file id or as a fallback original file id.
	/// </summary>
	public Guid? FileId => StreamingFileId ?? OriginalFileId;

	/// <summary>
	/// Gets a value indicating whether this instance has valid state, needs to at least have an <see cref="PartnerId"/> + <see cref="FileId"/>.
	/// </summary>
	[MemberNotNullWhen(true, nameof(PartnerId), nameof(FileId))]
	public bool IsValid => PartnerId.GetValueOrDefault() != Guid.Empty && EvidenceId != Guid.Empty && FileId.GetValueOrDefault() != Guid.Empty;

	/// <summary>
	/// Gets the name if any typically for display as a tooltip.
	/// </summary>
	public string Name { get; init; }

	/// <summary>
	/// Deconstructs by partner, evidence & (effective) file.
	/// </summary>
	/// <param name="partnerId">Gets the eCOM agency (tenant) id.</param>
	/// <param name="evidenceId">Gets the eCOM object id handle.</param>
	/// <param name="fileId">Gets an effective file id typically streaming file id or as a fallback original file id.</param>
	public void Deconstruct(out Guid partnerId, out Guid evidenceId, out Guid fileId)
	{
		// Missing ids come out as Guid.Empty, so a caller can't tell "not set" from an empty id;
		// check IsValid first.
		partnerId = PartnerId ?? default;
		evidenceId = EvidenceId;
		fileId = FileId ?? default;
	}

	/// <summary>
	/// Deconstructs by evidence.
	/// </summary>
	/// <param name="EvidenceId">Gets the eCOM object id handle.</param>
	public void Deconstruct(out Guid EvidenceId)
	{
		EvidenceId = this.EvidenceId;
	}
}
