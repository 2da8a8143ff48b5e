namespace Norderio.Partner.Api.Client;

/// <summary>
/// Internal API Partner Client (Unstable--internal use only).
/// </summary>
public interface IPartnerClient
{
    /// <summary>
    /// Each property groups the endpoint collections for one API domain.
    /// </summary>
    ICasesApi Cases { get; }
    IUsersApi Users { get; }
    IEvidenceApi Evidence { get; }
    ITranscriptionApi Transcription { get; }
    IEformsApi Eforms { get; }
    ICategoriesApi Categories { get; }
    IMediaApi Media { get; }
}
