using System;
using System.Linq;
using Newtonsoft.Json;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IOrganizeApiSync : IApiAccessor
    {
        #region Synchronous Operations
        /// <summary>
        /// Add tags to Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <returns>AddEvidenceTagsRequest</returns>
        AddEvidenceTagsRequest AddEvidenceTags(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = null);

        /// <summary>
        /// Add tags to Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <returns>ApiResponse of AddEvidenceTagsRequest</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<AddEvidenceTagsRequest> AddEvidenceTagsWithHttpInfo(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = null);
        /// <summary>
        /// Hydrate Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="hydrateEvidenceRequest"> (optional)</param>
        void HydrateEvidence(Guid agencyId, HydrateEvidenceRequest hydrateEvidenceRequest = null);

        /// <summary>
        /// Hydrate Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="hydrateEvidenceRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> HydrateEvidenceWithHttpInfo(Guid agencyId, HydrateEvidenceRequest hydrateEvidenceRequest = null);
        /// <summary>
        /// Remove tags from Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <returns>AddEvidenceTagsRequest</returns>
        AddEvidenceTagsRequest RemoveEvidenceTags(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = null);

        /// <summary>
        /// Remove tags from Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <returns>ApiResponse of AddEvidenceTagsRequest</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<AddEvidenceTagsRequest> RemoveEvidenceTagsWithHttpInfo(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = null);
        /// <summary>
        /// Unarchive Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        void UnarchiveEvidence(Guid agencyId, Guid evidenceId);

        /// <summary>
        /// Unarchive Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> UnarchiveEvidenceWithHttpInfo(Guid agencyId, Guid evidenceId);
        /// <summary>
        /// Update Evidence location
        /// </summary>
        /// <remarks>
        /// Update a specific location by its Current status of the evidence.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="updateEvidenceLocationRequest"> (optional)</param>
        /// <returns>UpdateEvidenceLocationRequest</returns>
        UpdateEvidenceLocationRequest UpdateEvidenceLocation(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest updateEvidenceLocationRequest = null);

        /// <summary>
        /// Update Evidence location
        /// </summary>
        /// <remarks>
        /// Update a specific location by its Current status of the evidence.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="updateEvidenceLocationRequest"> (optional)</param>
        /// <returns>ApiResponse of UpdateEvidenceLocationRequest</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<UpdateEvidenceLocationRequest> UpdateEvidenceLocationWithHttpInfo(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest updateEvidenceLocationRequest = null);
        /// <summary>
        /// Updates the description of the evidence in an agency
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="updateEvidenceTitleRequest"> (optional)</param>
        void UpdateEvidenceTitle(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = null);

        /// <summary>
        /// Updates the description of the evidence in an agency
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="updateEvidenceTitleRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> UpdateEvidenceTitleWithHttpInfo(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = null);
        /// <summary>
        /// Change an evidence&#39;s externalId.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest"> (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest</returns>
        V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatch(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = null);

        /// <summary>
        /// Change an evidence&#39;s externalId.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest"> (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = null);
        /// <summary>
        /// Deletes a managed metadata value from an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest"> (optional)</param>
        void V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDelete(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest = null);

        /// <summary>
        /// Deletes a managed metadata value from an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest = null);
        /// <summary>
        /// Upserts a managed metadata value to an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest"> (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response</returns>
        V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest = null);

        /// <summary>
        /// Upserts a managed metadata value to an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest"> (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest = null);
        /// <summary>
        /// Change the owner of a piece of evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest"> (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest</returns>
        V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatch(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest = null);

        /// <summary>
        /// Change the owner of a piece of evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest"> (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest = null);
        /// <summary>
        /// Upserts a managed metadata value to an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest"> (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response</returns>
        V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response V1AgenciesAgencyIdEvidenceManagedMetadataPatch(Guid agencyId, V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest = null);

        /// <summary>
        /// Upserts a managed metadata value to an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest"> (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response> V1AgenciesAgencyIdEvidenceManagedMetadataPatchWithHttpInfo(Guid agencyId, V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest = null);
        /// <summary>
        /// Returns a paginated list of tags within an agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="filter">An OData $filter query. It supports:  the following fields:  &#x60;&#x60;&#x60; Name &#x60;&#x60;&#x60;  The following functions are supported:  &#x60;&#x60;&#x60; startswith, contains &#x60;&#x60;&#x60;  The &#x60;eq&#x60; and &#x60;or&#x60; operators are supported. The &#x60;or&#x60; operator is only supported for &#x60;Name&#x60;.  (optional)</param>
        /// <param name="limit">The number of results to be returned (optional, default to 100)</param>
        /// <param name="offset">The number of results to skip (optional, default to 0)</param>
        /// <returns>V1AgenciesAgencyIdTagsGet200Response</returns>
        V1AgenciesAgencyIdTagsGet200Response V1AgenciesAgencyIdTagsGet(Guid agencyId, string filter = null, int? limit = null, int? offset = null);

        /// <summary>
        /// Returns a paginated list of tags within an agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="filter">An OData $filter query. It supports:  the following fields:  &#x60;&#x60;&#x60; Name &#x60;&#x60;&#x60;  The following functions are supported:  &#x60;&#x60;&#x60; startswith, contains &#x60;&#x60;&#x60;  The &#x60;eq&#x60; and &#x60;or&#x60; operators are supported. The &#x60;or&#x60; operator is only supported for &#x60;Name&#x60;.  (optional)</param>
        /// <param name="limit">The number of results to be returned (optional, default to 100)</param>
        /// <param name="offset">The number of results to skip (optional, default to 0)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdTagsGet200Response</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdTagsGet200Response> V1AgenciesAgencyIdTagsGetWithHttpInfo(Guid agencyId, string filter = null, int? limit = null, int? offset = null);
        /// <summary>
        /// Update an Evidence&#x27;s evidenceGroup
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest"> (optional)</param>
        void V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatch(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest = null);

        /// <summary>
        /// Update an Evidence&#x27;s evidenceGroup
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the agency.</param>
        /// <param name="evidenceId">The unique identifier of the evidence.</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchWithHttpInfo(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest = null);
        /// <summary>
        /// Delete Evidence categories.
        /// </summary>
        /// <remarks>
        /// Existing top level category associations to the evidence will be deleted.  By design, this does not recalculate what categories the evidenced applies to vs what is being deleted due to:  1) The retention role configuration dynamically could change what your evidence should be categorized under. If we recalculated what you should have, it would then add categories back that you may just want to remove anyway. It should better make its way back via our reconciliation logic ultimately.  2) There could have been manually applied categories associated to the evidence. This API does not know what relationships were dynamic in nature vs manual.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <returns>V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDelete(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = null);

        /// <summary>
        /// Delete Evidence categories.
        /// </summary>
        /// <remarks>
        /// Existing top level category associations to the evidence will be deleted.  By design, this does not recalculate what categories the evidenced applies to vs what is being deleted due to:  1) The retention role configuration dynamically could change what your evidence should be categorized under. If we recalculated what you should have, it would then add categories back that you may just want to remove anyway. It should better make its way back via our reconciliation logic ultimately.  2) There could have been manually applied categories associated to the evidence. This API does not know what relationships were dynamic in nature vs manual.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteWithHttpInfo(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = null);
        /// <summary>
        /// Create an evidence link to a category.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <returns>V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPost(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = null);

        /// <summary>
        /// Create an evidence link to a category.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostWithHttpInfo(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = null);
        /// <summary>
        /// Change an evidence&#x27;s externalId.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest"> (optional)</param>
        void V2AgenciesAgencyIdEvidenceExternalIdAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = null);

        /// <summary>
        /// Change an evidence&#x27;s externalId.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = null);
        /// <summary>
        /// Upserts a list of managed metadata values to an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest"> (optional)</param>
        void V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = null);

        /// <summary>
        /// Upserts a list of managed metadata values to an evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = null);
        /// <summary>
        /// Create an evidence link to a category.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest"> (optional)</param>
        void V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = null);

        /// <summary>
        /// Create an evidence link to a category.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = null);
        /// <summary>
        /// Bulk add tags to Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest"> (optional)</param>
        void V2AgenciesAgencyIdEvidenceTagsAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest = null);

        /// <summary>
        /// Bulk add tags to Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        Norderio.Partner.Api.Client.Shared.ApiResponse<Object> V2AgenciesAgencyIdEvidenceTagsAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest = null);
        #endregion Synchronous Operations
    }
}
