using Norderio.Partner.Api.Client.Users.Api;

namespace Norderio.Partner.Api.Client;

/// <summary>
/// Aggregates all API endpoint factories for the Users API domain.
/// This interface is explicitly defined with factories to allow
/// easier unit testing.
/// </summary>
public interface IUsersApi
{
    /// <summary>
    /// Gets the API collection for handling Users Api operations.
    /// </summary>
    IDiscoverApiExtendedAsync Discover { get; }

    /// <summary>
    /// Gets the API collection for handling Users Api operations.
    /// </summary>
    IManageApiAsync Manage { get; }
}
