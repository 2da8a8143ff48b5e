using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of asynchronous functions to interact with the API endpoints
    /// </summary>
    public interface IShareApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <summary>
        /// Share Type Download Evidence
        /// </summary>
        /// <remarks>
        /// Shares evidence of a case as a download with viewer access.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceShareDownloadPostRequest">The JSON:API compliant content of a license download share creation.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceShareDownloadPost201Response</returns>
        Task<V1AgenciesAgencyIdEvidenceShareDownloadPost201Response> V1AgenciesAgencyIdEvidenceShareDownloadPostAsync(Guid agencyId, V1AgenciesAgencyIdEvidenceShareDownloadPostRequest v1AgenciesAgencyIdEvidenceShareDownloadPostRequest, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Share Type Download Evidence
        /// </summary>
        /// <remarks>
        /// Shares evidence of a case as a download with viewer access.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceShareDownloadPostRequest">The JSON:API compliant content of a license download share creation.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceShareDownloadPost201Response)</returns>
        Task<ApiResponse<V1AgenciesAgencyIdEvidenceShareDownloadPost201Response>> V1AgenciesAgencyIdEvidenceShareDownloadPostWithHttpInfoAsync(Guid agencyId, V1AgenciesAgencyIdEvidenceShareDownloadPostRequest v1AgenciesAgencyIdEvidenceShareDownloadPostRequest, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// List Access Links
        /// </summary>
        /// <remarks>
        /// Get all access links for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        Task<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListGetAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// List Access Links
        /// </summary>
        /// <remarks>
        /// Get all access links for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response)</returns>
        Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListGetWithHttpInfoAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Remove Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Remove the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response</returns>
        Task<V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersDeleteAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Remove Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Remove the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response)</returns>
        Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListMembersDeleteWithHttpInfoAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Update Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Update the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest">The JSON:API compliant members to update. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        Task<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest?), CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Update Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Update the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest">The JSON:API compliant members to update. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response)</returns>
        Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest?), CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Create Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Create the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest">The JSON:API compliant members to add. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        Task<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest?), CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Create Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Create the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest">The JSON:API compliant members to add. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response)</returns>
        Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest?), CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Update Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Update the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest">The JSON:API compliant time when access metadata expires. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        Task<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListPatchAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest?), CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Update Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Update the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest">The JSON:API compliant time when access metadata expires. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response)</returns>
        Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListPatchWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest?), CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Get Evidence Copy
        /// </summary>
        /// <remarks>
        /// Get an evidence copy pre-signed urls
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response</returns>
        Task<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGetAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Get Evidence Copy
        /// </summary>
        /// <remarks>
        /// Get an evidence copy pre-signed urls
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response)</returns>
        Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGetWithHttpInfoAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Invalidate Copy Relationship
        /// </summary>
        /// <remarks>
        /// Invalidate copied evidence relationship to case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest">The copy being invalidated. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        Task<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest?), CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Invalidate Copy Relationship
        /// </summary>
        /// <remarks>
        /// Invalidate copied evidence relationship to case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest">The copy being invalidated. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response)</returns>
        Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest?), CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Delete Copy Relationship
        /// </summary>
        /// <remarks>
        /// Delete copied evidence relationship
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest">The copy being deleted. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        Task<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest?), CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Delete Copy Relationship
        /// </summary>
        /// <remarks>
        /// Delete copied evidence relationship
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest">The copy being deleted. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response)</returns>
        Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest?), CancellationToken cancellationToken = default(CancellationToken));
        #endregion Asynchronous Operations
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IShareApi : IShareApiSync, IShareApiAsync
    {

    }
}
