using System;
using System.Collections.Generic;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IShareApiSync : IApiAccessor
    {
        #region Synchronous Operations
        /// <summary>
        /// Share Type Download Evidence
        /// </summary>
        /// <remarks>
        /// Distribute Type DownLoad evidence to a case\\n        &lt;br/&gt;    ### Permissions\\n    * You need the &#x60;create-share&#x60; permission on the following in order to share this evidence as `Viewer` only role:\\n        * case\\n\\n**NOTE: Validate your prerequisites BEFORE using this endpoint. When using this endpoint you will receive an email to accept/view the download. This takes about 3min after calling the API to receive.**
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceShareDownloadPostRequest">The JSON:API compliant content of a license download share creation.</param>
        /// <returns>V1AgenciesAgencyIdEvidenceShareDownloadPost201Response</returns>
        V1AgenciesAgencyIdEvidenceShareDownloadPost201Response V1AgenciesAgencyIdEvidenceShareDownloadPost(Guid agencyId, V1AgenciesAgencyIdEvidenceShareDownloadPostRequest v1AgenciesAgencyIdEvidenceShareDownloadPostRequest);

        /// <summary>
        /// Share Type Download Evidence
        /// </summary>
        /// <remarks>
        /// Distribute Type DownLoad evidence to a case\\n        &lt;br/&gt;    ### Permissions\\n    * You need the &#x60;create-share&#x60; permission on the following in order to share this evidence as `Viewer` only role:\\n        * case\\n\\n**NOTE: Validate your prerequisites BEFORE using this endpoint. When using this endpoint you will receive an email to accept/view the download. This takes about 3min after calling the API to receive.**
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceShareDownloadPostRequest">The JSON:API compliant content of a license download share creation.</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceShareDownloadPost201Response</returns>
        ApiResponse<V1AgenciesAgencyIdEvidenceShareDownloadPost201Response> V1AgenciesAgencyIdEvidenceShareDownloadPostWithHttpInfo(Guid agencyId, V1AgenciesAgencyIdEvidenceShareDownloadPostRequest v1AgenciesAgencyIdEvidenceShareDownloadPostRequest);
        /// <summary>
        /// List Access Links
        /// </summary>
        /// <remarks>
        /// Get all access links for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response V2AgenciesAgencyIdCasesCaseIdAccessListGet(Guid agencyId, Guid caseId);

        /// <summary>
        /// List Access Links
        /// </summary>
        /// <remarks>
        /// Get all access links for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListGetWithHttpInfo(Guid agencyId, Guid caseId);
        /// <summary>
        /// Remove Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Remove the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete(Guid agencyId, Guid caseId);

        /// <summary>
        /// Remove Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Remove the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersDeleteWithHttpInfo(Guid agencyId, Guid caseId);
        /// <summary>
        /// Update Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Update the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest">The JSON:API compliant updated times for how long content in this case should be retained. (optional)</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatch(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest?));

        /// <summary>
        /// Update Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Update the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest">The JSON:API compliant updated times for how long content in this case should be retained. (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest?));
        /// <summary>
        /// Create Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Create the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest">The JSON:API compliant updated times for how long content in this case should be retained. (optional)</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response V2AgenciesAgencyIdCasesCaseIdAccessListMembersPost(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest?));

        /// <summary>
        /// Create Access Metadata for Case
        /// </summary>
        /// <remarks>
        /// Create the access metadata for a case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest">The JSON:API compliant updated times for how long content in this case should be retained. (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest?));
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
        /// <returns>V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response V2AgenciesAgencyIdCasesCaseIdAccessListPatch(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest?));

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
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListPatchWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest?));
        /// <summary>
        /// Get Evidence Copy
        /// </summary>
        /// <remarks>
        /// Get an evidence copy pre-signed urls
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet(Guid agencyId, Guid caseId);

        /// <summary>
        /// Get Evidence Copy
        /// </summary>
        /// <remarks>
        /// Get an evidence copy pre-signed urls
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGetWithHttpInfo(Guid agencyId, Guid caseId);
        /// <summary>
        /// Invalidate Copy Relationship
        /// </summary>
        /// <remarks>
        /// Invalidate copied evidence relationship to case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest">copied original video being invalidated (optional)</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatch(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest?));

        /// <summary>
        /// Invalidate Copy Relationship
        /// </summary>
        /// <remarks>
        /// Invalidate copied evidence relationship to case
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest">copied original video being invalidated (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest?));
        /// <summary>
        /// Delete Copy Relationship
        /// </summary>
        /// <remarks>
        /// Delete copied evidence relationship
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest">copied original video being deleted (optional)</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest?));

        /// <summary>
        /// Delete Copy Relationship
        /// </summary>
        /// <remarks>
        /// Delete copied evidence relationship
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The 36 character &#x60;id&#x60; of the agency resource. Also called the agency id.</param>
        /// <param name="caseId">The 36 character &#x60;id&#x60; returned when creating a case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest">copied original video being deleted (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest = default(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest?));
        #endregion Synchronous Operations
    }
}
