using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi, IManageApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IManageApiAsync
    {
        /// <summary>
        /// Add the Evidence within a Folder in a single request. In order to add Evidence, it must be loaded into Evidence.com in advanced.
        ///
        /// <br/>Click [here](#section/Console-Guide/Upload-Evidence) for more information.. &lt;p&gt;&lt;b&gt;Permissions:&lt;/b&gt;&lt;ul&gt;&lt;li&gt;&#x60;EvidenceCreate&#x60; and &#x60;EvidenceRead&#x60; to add Evidence to the Case. You receive a permission error when you have insufficient permissions.&lt;/li&gt; &lt;li&gt;&#x60;AllowBulkUpdateFolders&#x60; or &#x60;AllowBulkUpdateEvidences&#x60; on the Agency Level.&lt;/li&gt; &lt;li&gt;&#x60;Agent does not level increase the Case 5 levels&#x60; to add Evidence To the Case. You receive a &#x60;400: Bad Request&#x60; error when the Add Evidence to Case request increases the Case level by more than five levels.&lt;/li&gt;&lt;/ul&gt;
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the Agency.</param>
        /// <param name="caseId"></param>
        /// <param name="addEvidenceToCaseRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddEvidenceToCase200Response</returns>
        public async System.Threading.Tasks.Task<AddEvidenceToCase200Response> AddEvidenceToCaseAsync(System.Guid agencyId, System.Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context. This
            // helps prevent deadlocks when a caller blocks on the returned task.
            Norderio.Partner.Api.Client.Shared.ApiResponse<AddEvidenceToCase200Response> localVarResponse = await this.AddEvidenceToCaseWithHttpInfoAsync(agencyId, caseId, addEvidenceToCaseRequest, cancellationToken).ConfigureAwait(false);
            // Only the payload is returned, so status code and headers are lost here. If no
            // exception was raised for an error response, Data may be the type's default rather
            // than a parsed body.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Add the Evidence within a Folder in a single request. In order to add Evidence, it must be loaded into Evidence.com in advanced.
        ///
        /// <br/>Click [here](#section/Console-Guide/Upload-Evidence) for more information.. &lt;p&gt;&lt;b&gt;Permissions:&lt;/b&gt;&lt;ul&gt;&lt;li&gt;&#x60;EvidenceCreate&#x60; and &#x60;EvidenceRead&#x60; to add Evidence to the Case. You receive a permission error when you have insufficient permissions.&lt;/li&gt; &lt;li&gt;&#x60;AllowBulkUpdateFolders&#x60; or &#x60;AllowBulkUpdateEvidences&#x60; on the Agency Level.&lt;/li&gt; &lt;li&gt;&#x60;Agent does not level increase the Case 5 levels&#x60; to add Evidence To the Case. You receive a &#x60;400: Bad Request&#x60; error when the Add Evidence to Case request increases the Case level by more than five levels.&lt;/li&gt;&lt;/ul&gt;
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the Agency.</param>
        /// <param name="caseId"></param>
        /// <param name="addEvidenceToCaseRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (AddEvidenceToCase200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<AddEvidenceToCase200Response>> AddEvidenceToCaseWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // A fresh options object is created per call, so headers and parameters never carry
            // over between requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // Requests are only ever JSON encoded as UTF-8. This single entry is the only
            // candidate offered to the content-type selection below.
            string[] _contentTypes = new string[] {
                "application/json; charset=utf-8"
            };
            string[] _accepts = new string[] {
                "application/json; charset=utf-8"
            };

            // A header is added only when a value is selected. A null result leaves the request
            // without a Content-Type header.
            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);

            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            // A null result omits the Accept header instead of sending an empty one.
            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // These keys must match the {agencyId} and {caseId} placeholders in the route passed
            // to PostAsync. A renamed key would leave its placeholder unfilled in the request
            // path.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // This object becomes the JSON request body. It is sent as given, with no null check
            // in this method.
            requestOptions.Data = addEvidenceToCaseRequest;

            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // A caller-supplied Authorization header is kept and never overwritten. If
                // AccessToken is null or empty, no bearer header is added and the request goes out
                // with whatever headers are already present.
                if (!requestOptions.HeaderParameters.ContainsKey("Authorization"))
                    requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The POST goes to the case-level transfer route and passes the cancellation token
            // through. Cancelling raises from this await, before any exception mapping runs.
            var localVarResponse = await this.AsynchronousClient.PostAsync<AddEvidenceToCase200Response>("/v2/agencies/{agencyId}/cases/{caseId}/transfer", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // When ExceptionFactory is set it decides whether this response becomes an exception.
            // When it is null, or returns null, the response goes back unchanged even if the
            // service reported an error status, so callers must check the status themselves.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("AddEvidenceToCase", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Imports evidence to case Add Evidence to Case associates the Evidence already loaded into Evidence.com into the Case. &lt;p&gt;&lt;b&gt;Permissions:&lt;/b&gt;&lt;ul&gt;&lt;li&gt;&#x60;EvidenceCreate&#x60; and &#x60;EvidenceRead&#x60; to add Evidence to the Case. You receive a permission error when you have insufficient permissions.&lt;/li&gt; &lt;li&gt;&#x60;AllowBulkUpdateFolders&#x60; or &#x60;AllowBulkUpdateEvidences&#x60; on the Agency Level.&lt;/li&gt; &lt;li&gt;&#x60;Agent does not level increase the Case 5 levels&#x60; to add Evidence To the Case. You receive a &#x60;400: Bad Request&#x60; error when the Add Evidence to Case request increases the Case level by more than five levels.&lt;/li&gt;&lt;/ul&gt;
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the Agency.</param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="addEvidenceToFolderRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        public async System.Threading.Tasks.Task<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> AddEvidenceToFolderAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, AddEvidenceToFolderRequest addEvidenceToFolderRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context. This
            // helps prevent deadlocks when a caller blocks on the returned task.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> localVarResponse = await this.AddEvidenceToFolderWithHttpInfoAsync(agencyId, caseId, folderId, addEvidenceToFolderRequest, cancellationToken).ConfigureAwait(false);
            // Only the payload is returned, so status code and headers are lost here. If no
            // exception was raised for an error response, Data may be the type's default rather
            // than a parsed body.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Imports evidence to case Add Evidence to Case associates the Evidence already loaded into Evidence.com into the Case. &lt;p&gt;&lt;b&gt;Permissions:&lt;/b&gt;&lt;ul&gt;&lt;li&gt;&#x60;EvidenceCreate&#x60; and &#x60;EvidenceRead&#x60; to add Evidence to the Case. You receive a permission error when you have insufficient permissions.&lt;/li&gt; &lt;li&gt;&#x60;AllowBulkUpdateFolders&#x60; or &#x60;AllowBulkUpdateEvidences&#x60; on the Agency Level.&lt;/li&gt; &lt;li&gt;&#x60;Agent does not level increase the Case 5 levels&#x60; to add Evidence To the Case. You receive a &#x60;400: Bad Request&#x60; error when the Add Evidence to Case request increases the Case level by more than five levels.&lt;/li&gt;&lt;/ul&gt;
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique identifier of the Agency.</param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="addEvidenceToFolderRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>> AddEvidenceToFolderWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, AddEvidenceToFolderRequest addEvidenceToFolderRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'addEvidenceToFolderRequest' is set
            if (addEvidenceToFolderRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'addEvidenceToFolderRequest' when calling ManageApi->AddEvidenceToFolder");

            // A fresh options object is created per call, so headers and parameters never carry
            // over between requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // Requests are only ever JSON encoded as UTF-8. This single entry is the only
            // candidate offered to the content-type selection below.
            string[] _contentTypes = new string[] {
                "application/json; charset=utf-8"
            };
            string[] _accepts = new string[] {
                "application/json; charset=utf-8"
            };

            // A header is added only when a value is selected. A null result leaves the request
            // without a Content-Type header.
            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);

            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            // A null result omits the Accept header instead of sending an empty one.
            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // These keys must match the {agencyId}, {caseId} and {folderId} placeholders in the
            // route passed to PostAsync. A renamed key would leave its placeholder unfilled in the
            // request path.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.PathParameters.Add("folderId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId)); // path parameter
            // This object becomes the JSON request body. The null check above guarantees a body is
            // always present here.
            requestOptions.Data = addEvidenceToFolderRequest;

            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // A caller-supplied Authorization header is kept and never overwritten. If
                // AccessToken is null or empty, no bearer header is added and the request goes out
                // with whatever headers are already present.
                if (!requestOptions.HeaderParameters.ContainsKey("Authorization"))
                    requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The POST goes to the folder-level import route under the case and passes the
            // cancellation token through. Cancelling raises from this await, before any exception
            // mapping runs.
            var localVarResponse = await this.AsynchronousClient.PostAsync<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders/{folderId}/import", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // When ExceptionFactory is set it decides whether this response becomes an exception.
            // When it is null, or returns null, the response goes back unchanged even if the
            // service reported an error status, so callers must check the status themselves.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("AddEvidenceToFolder", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

    }
}
