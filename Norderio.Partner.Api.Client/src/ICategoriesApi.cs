using Norderio.Partner.Api.Client.Categories.Api;

namespace Norderio.Partner.Api.Client;

/// <summary>
/// Aggregates all API endpoint factories for the Categories API domain.
/// This interface is explicitly defined with factories to allow
/// easier unit testing.
/// </summary>
public interface ICategoriesApi
{
    /// <summary>
    /// Gets the API collection for handling Categories Api operations.
    /// </summary>
    IDiscoverApiAsync Discover { get; }

    /// <summary>
    /// Gets the API collection for handling Categories Api operations.
    /// </summary>
    IManageApiAsync Manage { get; }
}
