using Norderio.Partner.Api.Client.Eforms.Api;

namespace Norderio.Partner.Api.Client;

/// <summary>
/// Aggregates all API endpoint factories for the Eforms API domain.
/// This interface is explicitly defined with factories to allow
/// easier unit testing.
/// </summary>
public interface IEformsApi
{
    /// <summary>
    /// Gets the API collection for handling Eforms Api operations.
    /// </summary>
    IDiscoverApiAsync Discover { get; }
}
