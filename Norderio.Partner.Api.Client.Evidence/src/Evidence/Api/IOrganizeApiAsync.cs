using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial interface IOrganizeApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <summary>
        /// Add evidence tags
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddEvidenceTagsRequest</returns>
        System.Threading.Tasks.Task<AddEvidenceTagsRequest> AddEvidenceTagsAsync(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Add evidence tags
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (AddEvidenceTagsRequest)</returns>
        System.Threading.Tasks.Task<ApiResponse<AddEvidenceTagsRequest>> AddEvidenceTagsWithHttpInfoAsync(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Hydrate evidence.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="hydrateEvidenceRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task HydrateEvidenceAsync(Guid agencyId, HydrateEvidenceRequest hydrateEvidenceRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Hydrate evidence.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="hydrateEvidenceRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> HydrateEvidenceWithHttpInfoAsync(Guid agencyId, HydrateEvidenceRequest hydrateEvidenceRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Remove evidence tags
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddEvidenceTagsRequest</returns>
        System.Threading.Tasks.Task<AddEvidenceTagsRequest> RemoveEvidenceTagsAsync(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Remove evidence tags
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (AddEvidenceTagsRequest)</returns>
        System.Threading.Tasks.Task<ApiResponse<AddEvidenceTagsRequest>> RemoveEvidenceTagsWithHttpInfoAsync(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Unarchive evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task UnarchiveEvidenceAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unarchive evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> UnarchiveEvidenceWithHttpInfoAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Update the geolocation coordinates for evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="updateEvidenceLocationRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of UpdateEvidenceLocationRequest</returns>
        System.Threading.Tasks.Task<UpdateEvidenceLocationRequest> UpdateEvidenceLocationAsync(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest updateEvidenceLocationRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Update the geolocation coordinates for evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="updateEvidenceLocationRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (UpdateEvidenceLocationRequest)</returns>
        System.Threading.Tasks.Task<ApiResponse<UpdateEvidenceLocationRequest>> UpdateEvidenceLocationWithHttpInfoAsync(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest updateEvidenceLocationRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Update Evidence file title. - All file(s) associated with Evidence(ID), will be updated with \&quot;new title\&quot;. - Other actions to update their file title such as, importing an Evdience, importing an virtual file etc., No change will be applicable for this file.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="updateEvidenceTitleRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task UpdateEvidenceTitleAsync(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Update Evidence file title. - All file(s) associated with Evidence(ID), will be updated with \&quot;new title\&quot;. - Other actions to update their file title such as, importing an Evdience, importing an virtual file etc., No change will be applicable for this file.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="updateEvidenceTitleRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> UpdateEvidenceTitleWithHttpInfoAsync(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Update evidence externalId
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Update evidence externalId
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest)</returns>
        System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest>> V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Remove managed metadata from evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Remove managed metadata from evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Add managed metadata to evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Add managed metadata to evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Assign ownership of evidence to another user
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Assign ownership of evidence to another user
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest)</returns>
        System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest>> V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Mass update managed metadata in evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response> V1AgenciesAgencyIdEvidenceManagedMetadataPatchAsync(Guid agencyId, V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Mass update managed metadata in evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response>> V1AgenciesAgencyIdEvidenceManagedMetadataPatchWithHttpInfoAsync(Guid agencyId, V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Get evidence tags
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="filter">Filter query (optional, default to null)</param>
        /// <param name="limit">Max number of items in the response (optional, default to 10)</param>
        /// <param name="offset">Offset by index. (optional, default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdTagsGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdTagsGet200Response> V1AgenciesAgencyIdTagsGetAsync(Guid agencyId, string filter = default, int? limit = default, int? offset = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Get evidence tags
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="filter">Filter query (optional, default to null)</param>
        /// <param name="limit">Max number of items in the response (optional, default to 10)</param>
        /// <param name="offset">Offset by index. (optional, default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdTagsGet200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdTagsGet200Response>> V1AgenciesAgencyIdTagsGetWithHttpInfoAsync(Guid agencyId, string filter = default, int? limit = default, int? offset = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Assign an evidence file group
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Assign an evidence file group
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Delete evidence categories.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        System.Threading.Tasks.Task<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete evidence categories.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest)</returns>
        System.Threading.Tasks.Task<ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Add evidence catergories categories.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        System.Threading.Tasks.Task<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Add evidence catergories categories.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest)</returns>
        System.Threading.Tasks.Task<ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Updates or creates externalIds.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceExternalIdAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates or creates externalIds.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Updates or Creates managed metadata.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates or Creates managed metadata.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Delete evidence categories.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete evidence categories.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Add and/or remove tags from evidence.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceTagsAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Add and/or remove tags from evidence.
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<Object>> V2AgenciesAgencyIdEvidenceTagsAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest = default, CancellationToken cancellationToken = default);
        #endregion Asynchronous Operations
    }
}
