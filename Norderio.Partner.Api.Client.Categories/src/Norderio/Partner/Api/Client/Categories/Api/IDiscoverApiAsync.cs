using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Categories.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Categories.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApiAsync : IApiAccessor
    {
        /// <summary>
        /// List categories in the agency catalog
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier of the agency, e.g. &#x60;33333333-3333-3333-3333-333333333333&#x60;.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListCategories200Response</returns>
        System.Threading.Tasks.Task<ListCategories200Response> ListCategoriesAsync(Guid agencyId, CancellationToken cancellationToken = default);

        /// <summary>
        /// List categories in the agency catalog
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier of the agency, e.g. &#x60;33333333-3333-3333-3333-333333333333&#x60;.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListCategories200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<ListCategories200Response>> ListCategoriesWithHttpInfoAsync(Guid agencyId, CancellationToken cancellationToken = default);

    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApi : IDiscoverApiSync, IDiscoverApiAsync
    {

    }
}
