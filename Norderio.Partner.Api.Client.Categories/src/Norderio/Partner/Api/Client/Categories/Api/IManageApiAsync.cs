using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Categories.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Categories.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IManageApiAsync : IApiAccessor
    {
        /// <summary>
        /// Create a category in the agency catalog
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier of the agency, e.g. &#x60;33333333-3333-3333-3333-333333333333&#x60;.</param>
        /// <param name="createCategoryRequest">Category definition to create in the agency catalog. Known extension keys are  &#x60;synonyms [string[]]&#x60; (alternative user-facing terms (non-empty string items; if omitted,      &#x60;null&#x60;, or an empty array is provided, it will be omitted from the response)), and  &#x60;order [long]&#x60; (display order hint within parent (non-negative integer; if omitted, the response      may omit it or use 0 as the effective default)). (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of CreateCategory201Response</returns>
        System.Threading.Tasks.Task<CreateCategory201Response> CreateCategoryAsync(Guid agencyId, CreateCategoryRequest createCategoryRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Create a category in the agency catalog
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier of the agency, e.g. &#x60;33333333-3333-3333-3333-333333333333&#x60;.</param>
        /// <param name="createCategoryRequest">Category definition to create in the agency catalog. Known extension keys are  &#x60;synonyms [string[]]&#x60; (alternative user-facing terms (non-empty string items; if omitted,      &#x60;null&#x60;, or an empty array is provided, it will be omitted from the response)), and  &#x60;order [long]&#x60; (display order hint within parent (non-negative integer; if omitted, the response      may omit it or use 0 as the effective default)). (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (CreateCategory201Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<CreateCategory201Response>> CreateCategoryWithHttpInfoAsync(Guid agencyId, CreateCategoryRequest createCategoryRequest = default, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IManageApi : IManageApiSync, IManageApiAsync
    {

    }
}
