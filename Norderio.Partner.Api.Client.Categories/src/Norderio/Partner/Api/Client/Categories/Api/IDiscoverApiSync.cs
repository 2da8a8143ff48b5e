using System;
using System.Collections.Generic;
using Norderio.Partner.Api.Client.Categories.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Categories.Api
{
    /// <summary>
    /// Represents a synchronous collection of methods to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApiSync : IApiAccessor
    {
        /// <summary>
        /// List categories in the agency catalog
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier of the agency, e.g. &#x60;33333333-3333-3333-3333-333333333333&#x60;.</param>
        /// <returns>ListCategories200Response</returns>
        ListCategories200Response ListCategories(Guid agencyId);

        /// <summary>
        /// List categories in the agency catalog
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier of the agency, e.g. &#x60;33333333-3333-3333-3333-333333333333&#x60;.</param>
        /// <returns>ApiResponse of ListCategories200Response</returns>
        ApiResponse<ListCategories200Response> ListCategoriesWithHttpInfo(Guid agencyId);
    }
}
