using System;
using System.Linq;
using Norderio.Partner.Api.Client.Categories.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Categories.Api
{
    /// <summary>
    /// Represents a synchronous collection of methods to interact with the API endpoints
    /// </summary>
    public interface IManageApiSync : IApiAccessor
    {
        /// <summary>
        /// Create a category in the agency catalog
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier of the agency, e.g. &#x60;33333333-3333-3333-3333-333333333333&#x60;.</param>
        /// <param name="createCategoryRequest">Category definition to create in the agency catalog. Known extension keys are  &#x60;synonyms [string[]]&#x60; (alternative user-facing terms (non-empty string items; if omitted,      &#x60;null&#x60;, or an empty array is provided, it will be omitted from the response)), and  &#x60;order [long]&#x60; (display order hint within parent (non-negative integer; if omitted, the response      may omit it or use 0 as the effective default)). (optional)</param>
        /// <returns>CreateCategory201Response</returns>
        CreateCategory201Response CreateCategory(Guid agencyId, CreateCategoryRequest createCategoryRequest = default);

        /// <summary>
        /// Create a category in the agency catalog
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier of the agency, e.g. &#x60;33333333-3333-3333-3333-333333333333&#x60;.</param>
        /// <param name="createCategoryRequest">Category definition to create in the agency catalog. Known extension keys are  &#x60;synonyms [string[]]&#x60; (alternative user-facing terms (non-empty string items; if omitted,      &#x60;null&#x60;, or an empty array is provided, it will be omitted from the response)), and  &#x60;order [long]&#x60; (display order hint within parent (non-negative integer; if omitted, the response      may omit it or use 0 as the effective default)). (optional)</param>
        /// <returns>ApiResponse of CreateCategory201Response</returns>
        ApiResponse<CreateCategory201Response> CreateCategoryWithHttpInfo(Guid agencyId, CreateCategoryRequest createCategoryRequest = default);
    }
}
