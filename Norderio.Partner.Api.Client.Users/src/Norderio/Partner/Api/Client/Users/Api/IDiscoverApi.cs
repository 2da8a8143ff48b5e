/*
 * Declares the contracts for looking up users within an agency: fetching one user by agency and
 * user id, and listing an agency's users with optional filters and paging. Each call has a
 * body-only form and a WithHttpInfo form that wraps the result in ApiResponse. IDiscoverApi joins
 * the synchronous set with the extended asynchronous set, so an implementer must supply all three
 * groups.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Users.Model;

namespace Norderio.Partner.Api.Client.Users.Api
{
    public interface IDiscoverApiAsync : IApiAccessor
    {
        Task<GetUser200Response> GetUserAsync(Guid agencyId, Guid userId, CancellationToken cancellationToken = default);
        Task<ApiResponse<GetUser200Response>> GetUserWithHttpInfoAsync(Guid agencyId, Guid userId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Every filter and paging argument is optional, so a call with only the agency id is
        /// valid.
        /// </summary>
        Task<ListUsers200Response> ListUsersAsync(Guid agencyId, string email = null, string badgeNumber = null, string externalId = null, string username = null, int? limit = default, int? offset = default, CancellationToken cancellationToken = default);
        Task<ApiResponse<ListUsers200Response>> ListUsersWithHttpInfoAsync(Guid agencyId, string email = null, string badgeNumber = null, string externalId = null, string username = null, int? limit = default, int? offset = default, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Only the asynchronous side adds the external users call, which sends a request body;
    /// IDiscoverApiSync has no counterpart.
    /// </summary>
    public interface IDiscoverApiExtendedAsync : IDiscoverApiAsync, IApiAccessor
    {
        Task<UsersExternal200Response> UsersExternalAsync(Guid agencyId, UsersExternalRequest body, CancellationToken cancellationToken = default);
    }

    public interface IDiscoverApiSync : IApiAccessor
    {
        GetUser200Response GetUser(Guid agencyId, Guid userId);
        ApiResponse<GetUser200Response> GetUserWithHttpInfo(Guid agencyId, Guid userId);
        ListUsers200Response ListUsers(Guid agencyId, string email = null, string badgeNumber = null, string externalId = null, string username = null, int? limit = default, int? offset = default);
        ApiResponse<ListUsers200Response> ListUsersWithHttpInfo(Guid agencyId, string email = null, string badgeNumber = null, string externalId = null, string username = null, int? limit = default, int? offset = default);
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApi : IDiscoverApiSync, IDiscoverApiExtendedAsync
    {
    }
}
