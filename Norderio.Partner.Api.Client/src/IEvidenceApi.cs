using Norderio.Partner.Api.Client.Evidence.Api;

namespace Norderio.Partner.Api.Client;

/// <summary>
/// Aggregates all API endpoint factories for the Evidence API domain.
/// This interface is explicitly defined with factories to allow
/// easier unit testing.
/// </summary>
public interface IEvidenceApi
{
    /// <summary>
    /// Gets the API collection for handling Evidence Api operations.
    /// </summary>
    IDiscoverApiExtendedAsync Discover { get; }

    /// <summary>
    /// Gets the API collection for handling Evidence Api operations.
    /// </summary>
    IOrganizeApiAsync Organize { get; }

    /// <summary>
    /// Gets the API collection for handling Evidence Api operations.
    /// </summary>
    IShareApiAsync Share { get; }

    /// <summary>
    /// Gets the API collection for handling Evidence Api operations.
    /// </summary>
    IUploadStoreApiExtendedAsync UploadStore { get; }
}
