using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of asynchronous functions to interact with the API endpoints
    /// </summary>
    public interface IManageApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <summary>
        /// Add evidence to case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="addEvidenceToCaseRequest">The evidence that will be included in the case (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddEvidenceToCase200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response> AddEvidenceToCaseAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCaseRequest addEvidenceToCaseRequest = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Add evidence to case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="addEvidenceToCaseRequest">The evidence that will be included in the case (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (AddEvidenceToCase200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response>> AddEvidenceToCaseWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCaseRequest addEvidenceToCaseRequest = default, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Add evidence to a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="addEvidenceToFolderRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> AddEvidenceToFolderAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToFolderRequest addEvidenceToFolderRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Add evidence to a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="addEvidenceToFolderRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>> AddEvidenceToFolderWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToFolderRequest addEvidenceToFolderRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Update the case Title, Owner, Tags, Status or Notes
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdPostRequest">Updating a case (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdPost200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdPost200Response> V2AgenciesAgencyIdCasesCaseIdPostAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdPostRequest v2AgenciesAgencyIdCasesCaseIdPostRequest = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update the case Title, Owner, Tags, Status or Notes
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdPostRequest">Updating a case (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdPost200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdPost200Response>> V2AgenciesAgencyIdCasesCaseIdPostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdPostRequest v2AgenciesAgencyIdCasesCaseIdPostRequest = default, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Delete evidence from a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="addEvidenceToCaseRequest">The evidence that will be removed from the case (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddEvidenceToCase200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCaseRequest addEvidenceToCaseRequest = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete evidence from a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="addEvidenceToCaseRequest">The evidence that will be removed from the case (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (AddEvidenceToCase200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCaseRequest addEvidenceToCaseRequest = default, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Add a note to a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest">The note data that will be added to the case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Add a note to a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest">The note data that will be added to the case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Delete pinned evidence from a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest">The evidence and the title that will be removed from the case pinned evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete pinned evidence from a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest">The evidence and the title that will be removed from the case pinned evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Add pinned evidence to a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">The evidence and the title that will be added to the case pinned evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePostAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Add pinned evidence to a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">The evidence and the title that will be added to the case pinned evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Update retention of case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest">Retention of the case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V2AgenciesAgencyIdCasesCaseIdRetentionPatchAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update retention of case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest">Retention of the case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V2AgenciesAgencyIdCasesCaseIdRetentionPatchWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Create a new case in the instance
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest">Create a new Case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesPost201Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesPost201Response> V2AgenciesAgencyIdCasesPostAsync(System.Guid agencyId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Create a new case in the instance
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest">Create a new Case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesPost201Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesPost201Response>> V2AgenciesAgencyIdCasesPostWithHttpInfoAsync(System.Guid agencyId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Delete a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="removeEvidenceFromCase"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDeleteAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, bool removeEvidenceFromCase, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="removeEvidenceFromCase"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, bool removeEvidenceFromCase, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Remove evidence from a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">The evidence that will be removed from the folder</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Remove evidence from a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">The evidence that will be removed from the folder</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Move evidence to a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Move evidence to a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Update a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Import evidence from another case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest">Folder creation</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Import evidence from another case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest">Folder creation</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Create a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest">Folder creation</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Create a folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest">Folder creation</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest, System.Threading.CancellationToken cancellationToken = default);
        #endregion Asynchronous Operations
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IManageApi : IManageApiSync, IManageApiAsync
    {

    }
}
