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
    public interface IDiscoverApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <summary>
        /// Retrieve details about a specific case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetCase200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.GetCase200Response> GetCaseAsync(System.Guid agencyId, System.Guid caseId, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieve details about a specific case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetCase200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.GetCase200Response>> GetCaseWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// List the evidence associated with a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="limit">Specifies the number of items to include in the result set (optional)</param>
        /// <param name="offset">Specifies the starting point of the result set. Used with the **limit** query field to enable pagination. (optional, default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListCaseEvidence200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.ListCaseEvidence200Response> ListCaseEvidenceAsync(System.Guid agencyId, System.Guid caseId, int? limit = default, int? offset = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// List the evidence associated with a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="limit">Specifies the number of items to include in the result set (optional)</param>
        /// <param name="offset">Specifies the starting point of the result set. Used with the **limit** query field to enable pagination. (optional, default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListCaseEvidence200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.ListCaseEvidence200Response>> ListCaseEvidenceWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, int? limit = default, int? offset = default, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// List cases within an agency
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseTitle">Specifies a case title to search for (optional)</param>
        /// <param name="ownerId">Specifies the X Aware user that owns the cases (optional)</param>
        /// <param name="caseTag">Specifies one or more case tags to restrict the search to (optional)</param>
        /// <param name="caseStatus">Specifies one or more case statuses to restrict the search to (optional)</param>
        /// <param name="filter">Specifies which subset of cases to return. &#x60;my_cases&#x60; returns only cases that the API caller owns. &#x60;my_cases_and_shared&#x60; returns all cases the API caller owns or that have been shared with them. &#x60;case_sharing_requests&#x60; returns only cases that the API caller has requested that another user share with them. Should not be used with &#x60;ownerId&#x60; as the filters conflict with one another. (optional)</param>
        /// <param name="limit">Specifies the number of items to include in the result set (optional)</param>
        /// <param name="offset">Specifies the starting point of the result set. Used with the **limit** query field to enable pagination. (optional, default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListCases200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.ListCases200Response> ListCasesAsync(System.Guid agencyId, string caseTitle = default, string ownerId = default, string caseTag = default, string caseStatus = default, string filter = default, int? limit = default, int? offset = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// List cases within an agency
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseTitle">Specifies a case title to search for (optional)</param>
        /// <param name="ownerId">Specifies the X Aware user that owns the cases (optional)</param>
        /// <param name="caseTag">Specifies one or more case tags to restrict the search to (optional)</param>
        /// <param name="caseStatus">Specifies one or more case statuses to restrict the search to (optional)</param>
        /// <param name="filter">Specifies which subset of cases to return. &#x60;my_cases&#x60; returns only cases that the API caller owns. &#x60;my_cases_and_shared&#x60; returns all cases the API caller owns or that have been shared with them. &#x60;case_sharing_requests&#x60; returns only cases that the API caller has requested that another user share with them. Should not be used with &#x60;ownerId&#x60; as the filters conflict with one another. (optional)</param>
        /// <param name="limit">Specifies the number of items to include in the result set (optional)</param>
        /// <param name="offset">Specifies the starting point of the result set. Used with the **limit** query field to enable pagination. (optional, default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListCases200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.ListCases200Response>> ListCasesWithHttpInfoAsync(System.Guid agencyId, string caseTitle = default, string ownerId = default, string caseTag = default, string caseStatus = default, string filter = default, int? limit = default, int? offset = default, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// List folders in a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId">Return only folders that have this &#x60;folderId&#x60; as parent (optional)</param>
        /// <param name="offset">Number of folders to offset the search by. Used in conjunction with &#x60;limit&#x60; for pagination. (optional, default to 0)</param>
        /// <param name="limit">Maximum number of folders to return. If not specified, the API caller maximum will be used. (optional, default to 10)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListFolders200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.ListFolders200Response> ListFoldersAsync(System.Guid agencyId, System.Guid caseId, string folderId = default, int? offset = default, int? limit = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// List folders in a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId">Return only folders that have this &#x60;folderId&#x60; as parent (optional)</param>
        /// <param name="offset">Number of folders to offset the search by. Used in conjunction with &#x60;limit&#x60; for pagination. (optional, default to 0)</param>
        /// <param name="limit">Maximum number of folders to return. If not specified, the API caller maximum will be used. (optional, default to 10)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListFolders200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.ListFolders200Response>> ListFoldersWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, string folderId = default, int? offset = default, int? limit = default, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// List case evidence using filters. Solely returns evidence that the user has permission to see.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="title">Specifies a case title to search for (optional)</param>
        /// <param name="singleSearchBox">Single parameter which is a combination of *title* and *is_private* parameters (optional)</param>
        /// <param name="folderId">Specifies a case folder to search for evidence within (optional)</param>
        /// <param name="filter">Specifies which subset of evidence to return. &#x60;uncategorized&#x60; returns only evidence that hasn&#39;t been categorized. (optional)</param>
        /// <param name="disclosureStatusV2"> (optional)</param>
        /// <param name="sharedToRecipients"> (optional)</param>
        /// <param name="viewedInAgency">Return only evidence that has been viewed at least once, at any point of time, in the agency. A null value will return both viewed and unviewed evidence (optional)</param>
        /// <param name="locationAvailable">Return only evidence that has map location coordinates. If false will return evidence that has no map coordinates. If no such parameter is passed will return all evidence. (optional)</param>
        /// <param name="sort">Records sort ordering (optional)</param>
        /// <param name="limit">Specifies the number of items to include in the result set. Default: (optional)</param>
        /// <param name="offset">Specifies the starting point of the result set. Used with the **limit** query field to enable pagination. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response> V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetAsync(System.Guid agencyId, System.Guid caseId, string title = default, string singleSearchBox = default, string folderId = default, string filter = default, string disclosureStatusV2 = default, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetSharedToRecipientsParameter sharedToRecipients = default, bool? viewedInAgency = default, bool? locationAvailable = default, string sort = default, int? limit = default, int? offset = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// List case evidence using filters. Solely returns evidence that the user has permission to see.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="title">Specifies a case title to search for (optional)</param>
        /// <param name="singleSearchBox">Single parameter which is a combination of *title* and *is_private* parameters (optional)</param>
        /// <param name="folderId">Specifies a case folder to search for evidence within (optional)</param>
        /// <param name="filter">Specifies which subset of evidence to return. &#x60;uncategorized&#x60; returns only evidence that hasn&#39;t been categorized. (optional)</param>
        /// <param name="disclosureStatusV2"> (optional)</param>
        /// <param name="sharedToRecipients"> (optional)</param>
        /// <param name="viewedInAgency">Return only evidence that has been viewed at least once, at any point of time, in the agency. A null value will return both viewed and unviewed evidence (optional)</param>
        /// <param name="locationAvailable">Return only evidence that has map location coordinates. If false will return evidence that has no map coordinates. If no such parameter is passed will return all evidence. (optional)</param>
        /// <param name="sort">Records sort ordering (optional)</param>
        /// <param name="limit">Specifies the number of items to include in the result set. Default: (optional)</param>
        /// <param name="offset">Specifies the starting point of the result set. Used with the **limit** query field to enable pagination. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response>> V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, string title = default, string singleSearchBox = default, string folderId = default, string filter = default, string disclosureStatusV2 = default, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetSharedToRecipientsParameter sharedToRecipients = default, bool? viewedInAgency = default, bool? locationAvailable = default, string sort = default, int? limit = default, int? offset = default, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// Export auditing logging for a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of FileParameter</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.FileParameter> V2AgenciesAgencyIdCasesCaseIdAuditPdfGetAsync(System.Guid agencyId, System.Guid caseId, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Export auditing logging for a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (FileParameter)</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter>> V2AgenciesAgencyIdCasesCaseIdAuditPdfGetWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Threading.CancellationToken cancellationToken = default);
        #endregion Asynchronous Operations
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApi : IDiscoverApiSync, IDiscoverApiAsync
    {

    }
}
