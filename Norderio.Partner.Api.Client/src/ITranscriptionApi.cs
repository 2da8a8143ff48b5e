using Norderio.Partner.Api.Client.Transcription.Api;

namespace Norderio.Partner.Api.Client;

/// <summary>
/// Aggregates all API endpoint factories for the Transcription API domain.
/// This interface is explicitly defined with factories to allow
/// easier unit testing.
/// </summary>
public interface ITranscriptionApi
{
    /// <summary>
    /// Gets the API collection for handling Transcription Api operations.
    /// </summary>
    IDiscoverApiAsync Discover { get; }

    /// <summary>
    /// Gets the API collection for handling Transcription Api operations.
    /// </summary>
    IManageApiAsync Manage { get; }
}
