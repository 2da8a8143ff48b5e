using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial interface IDiscoverApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <summary>
        /// Get an evidence asset
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetEvidence200Response</returns>
        System.Threading.Tasks.Task<GetEvidence200Response> GetEvidenceAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Get an evidence asset
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetEvidence200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<GetEvidence200Response>> GetEvidenceWithHttpInfoAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Get an evidence file
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="fileId">Internal id which uniquely identifies the file associated with the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of FileParameter</returns>
        System.Threading.Tasks.Task<FileParameter> GetEvidenceFileAsync(Guid agencyId, Guid evidenceId, Guid fileId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Get an evidence file
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="fileId">Internal id which uniquely identifies the file associated with the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (FileParameter)</returns>
        System.Threading.Tasks.Task<ApiResponse<FileParameter>> GetEvidenceFileWithHttpInfoAsync(Guid agencyId, Guid evidenceId, Guid fileId, CancellationToken cancellationToken = default);
        /// <summary>
        /// List evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="externalId">External Id (default to null)</param>
        /// <param name="title">Title (default to null)</param>
        /// <param name="ownerId">Owner Id (default to null)</param>
        /// <param name="uploadedById">Uploaded By Id (default to null)</param>
        /// <param name="secondaryOwnerId">Secondary Owner Id (default to null)</param>
        /// <param name="secondaryUploadedById">Secondary Uploaded By Id (default to null)</param>
        /// <param name="tag">Tag (default to null)</param>
        /// <param name="filter">Filter (default to null)</param>
        /// <param name="categoryName">Category Name (default to null)</param>
        /// <param name="fileType">File Type (default to null)</param>
        /// <param name="status">Status (default to null)</param>
        /// <param name="flagged">Flagged (default to null)</param>
        /// <param name="recordedByGroupId">Recorded by Group Id (default to null)</param>
        /// <param name="caseId">Case Id (default to null)</param>
        /// <param name="folderId">Folder Id (default to null)</param>
        /// <param name="recordedOn">Recorded On (default to null)</param>
        /// <param name="uploadedOn">Uploaded On (default to null)</param>
        /// <param name="modifiedOn">Modified On (default to null)</param>
        /// <param name="deletionTime">Deletion Time (default to null)</param>
        /// <param name="facets">Facets (default to null)</param>
        /// <param name="sort">Sort By (default to null)</param>
        /// <param name="limit">Limit (default to 10)</param>
        /// <param name="offset">Offset by index (default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListEvidence200Response</returns>
        System.Threading.Tasks.Task<ListEvidence200Response> ListEvidenceAsync(Guid agencyId, string externalId = default, string title = default, string ownerId = default, string uploadedById = default, string secondaryOwnerId = default, string secondaryUploadedById = default, string tag = default, string filter = default, string categoryName = default, string fileType = default, string status = default, string flagged = default, string recordedByGroupId = default, string caseId = default, string folderId = default, string recordedOn = default, string uploadedOn = default, string modifiedOn = default, string deletionTime = default, string facets = default, string sort = default, int? limit = default, int? offset = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// List evidence
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="externalId">External Id (default to null)</param>
        /// <param name="title">Title (default to null)</param>
        /// <param name="ownerId">Owner Id (default to null)</param>
        /// <param name="uploadedById">Uploaded By Id (default to null)</param>
        /// <param name="secondaryOwnerId">Secondary Owner Id (default to null)</param>
        /// <param name="secondaryUploadedById">Secondary Uploaded By Id (default to null)</param>
        /// <param name="tag">Tag (default to null)</param>
        /// <param name="filter">Filter (default to null)</param>
        /// <param name="categoryName">Category Name (default to null)</param>
        /// <param name="fileType">File Type (default to null)</param>
        /// <param name="status">Status (default to null)</param>
        /// <param name="flagged">Flagged (default to null)</param>
        /// <param name="recordedByGroupId">Recorded by Group Id (default to null)</param>
        /// <param name="caseId">Case Id (default to null)</param>
        /// <param name="folderId">Folder Id (default to null)</param>
        /// <param name="recordedOn">Recorded On (default to null)</param>
        /// <param name="uploadedOn">Uploaded On (default to null)</param>
        /// <param name="modifiedOn">Modified On (default to null)</param>
        /// <param name="deletionTime">Deletion Time (default to null)</param>
        /// <param name="facets">Facets (default to null)</param>
        /// <param name="sort">Sort By (default to null)</param>
        /// <param name="limit">Limit (default to 10)</param>
        /// <param name="offset">Offset by index (default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListEvidence200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<ListEvidence200Response>> ListEvidenceWithHttpInfoAsync(Guid agencyId, string externalId = default, string title = default, string ownerId = default, string uploadedById = default, string secondaryOwnerId = default, string secondaryUploadedById = default, string tag = default, string filter = default, string categoryName = default, string fileType = default, string status = default, string flagged = default, string recordedByGroupId = default, string caseId = default, string folderId = default, string recordedOn = default, string uploadedOn = default, string modifiedOn = default, string deletionTime = default, string facets = default, string sort = default, int? limit = default, int? offset = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Get evidence audit document
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of FileParameter</returns>
        System.Threading.Tasks.Task<FileParameter> V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGetAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Get evidence audit document
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (FileParameter)</returns>
        System.Threading.Tasks.Task<ApiResponse<FileParameter>> V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Get video metadata timeseries
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="selectedFields"> (optional, default to null)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response</returns>
        System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGetAsync(Guid agencyId, Guid evidenceId, List<string> selectedFields = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Get video metadata timeseries
        /// </summary>
        /// <remarks>
        /// 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="selectedFields"> (optional, default to null)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, List<string> selectedFields = default, CancellationToken cancellationToken = default);
        #endregion Asynchronous Operations
    }
}
