using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IShareApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <summary>
        /// Retrieve the users with access to an evidence via the external API.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGetAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Retrieve the users with access to an evidence via the external API.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Retrieve the users with access to an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGetAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Retrieve the users with access to an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Remove users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Remove users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Remove users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteAsync(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Remove users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteWithHttpInfoAsync(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Add or Patch users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchAsync(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Add or Patch users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchWithHttpInfoAsync(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Add or update users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostAsync(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Add or update users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostWithHttpInfoAsync(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Add or update users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatchAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Add or update users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatchWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Add users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Add users to an evidence&#x27;s access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Returns information about how to retrieve a piece of evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Returns information about how to retrieve a piece of evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        #endregion Asynchronous Operations
    }
}
