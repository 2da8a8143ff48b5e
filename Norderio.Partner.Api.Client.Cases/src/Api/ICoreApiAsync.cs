using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints (the case lookup that callers
    /// reach as Cases.Core; DiscoverApi implements it on the same endpoint as its GetCase).
    /// </summary>
    public interface ICoreApiAsync : IApiAccessor
    {
        /// <summary>
        /// Gets the Case object for a given CaseId
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="expand">Related resources to include (optional)</param>
        /// <param name="fields">Fields to return (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetCase200Response</returns>
        Task<GetCase200Response> GetCaseAsync(Guid caseId, Guid agencyId, string expand = default, string fields = default, CancellationToken cancellationToken = default);
    }
}
