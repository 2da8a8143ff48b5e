using System;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;

using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{   
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IManageApi
    {
        /// <summary>
        /// Link a case to a folder Link a case to a folder in Manage using the relationship identifier.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">ID of the agency to which this case belongs.</param>
        /// <param name="caseId">Case identifier.</param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesPost201Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesPost201Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesPostRequest' is set
            if (v2AgenciesAgencyIdCasesPostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesPostRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost");

            // A fresh options object is built for every call, so headers and parameters never
            // carry over from one request to the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The body is sent as the JSON:API media type rather than plain application/json.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // Only the JSON:API media type is accepted for the response.
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Each key must match a placeholder name in the path template exactly, since the
            // template is filled from these keys.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // The request object becomes the body, and the client serializes it when the call is
            // made.
            requestOptions.Data = v2AgenciesAgencyIdCasesPostRequest;

            // authentication (Authorization) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header is added only when a token is configured and no Authorization
                // header is already present. An empty or null token means the request goes out
                // without authentication.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            var localVarResponse = await this.AsynchronousClient.PostAsync<V2AgenciesAgencyIdCasesPost201Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Responses are checked only when a factory is set. A null result from the factory
            // means the response is accepted and returned as is.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell which call produced the
                // response.
                Exception exception = this.ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned, including status and headers, for callers that need
            // more than the body.
            return localVarResponse;
        }

        /// <summary>
        /// Remove a folder from a case. Remove the folder from a case using the folderId (This corresponds to the entityId field in Evidence Manager.) Optionally additionally set the removeEvidenceFromCase=true to remove the folder from the case as well.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">ID of the agency to which this case belongs.</param>
        /// <param name="caseId">Case identifier.</param>
        /// <param name="folderId">The identifier of the folder to remove from the case.</param>
        /// <param name="removeEvidenceFromCase"> (optional, default to false)</param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response</returns>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete(Guid agencyId, Guid caseId, Guid folderId, bool removeEvidenceFromCase)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response> localVarResponse = V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDeleteWithHttpInfo(agencyId, caseId, folderId, removeEvidenceFromCase);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Remove a folder from a case. Remove the folder from a case using the folderId (This corresponds to the entityId field in Evidence Manager.) Optionally additionally set the removeEvidenceFromCase=true to remove the folder from the case as well.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">ID of the agency to which this case belongs.</param>
        /// <param name="caseId">Case identifier.</param>
        /// <param name="folderId">The identifier of the folder to remove from the case.</param>
        /// <param name="removeEvidenceFromCase"> (optional, default to false)</param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDeleteWithHttpInfo(Guid agencyId, Guid caseId, Guid folderId, bool removeEvidenceFromCase)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.PathParameters.Add("folderId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId)); // path parameter
            requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "removeEvidenceFromCase", removeEvidenceFromCase));

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Delete<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders/{folderId}", requestOptions, this.Configuration);

            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Remove a folder from a case. Remove the folder from a case using the folderId (This corresponds to the entityId field in Evidence Manager.) Optionally additionally set the removeEvidenceFromCase=true to remove the folder from the case as well.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">ID of the agency to which this case belongs.</param>
        /// <param name="caseId">Case identifier.</param>
        /// <param name="folderId">The identifier of the folder to remove from the case.</param>
        /// <param name="removeEvidenceFromCase"> (optional, default to false)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response</returns>
        public async System.Threading.Tasks.Task<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDeleteAsync(Guid agencyId, Guid caseId, Guid folderId, bool removeEvidenceFromCase = default, System.Threading.CancellationToken cancellationToken = default)
        {
            // Only the deserialized body is returned, and the status code and headers are dropped.
            // Call the WithHttpInfo variant when those are needed.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response> localVarResponse = await V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDeleteWithHttpInfoAsync(agencyId, caseId, folderId, removeEvidenceFromCase, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Remove a folder from a case. Remove the folder from a case using the folderId (This corresponds to the entityId field in Evidence Manager.) Optionally additionally set the removeEvidenceFromCase=true to remove the folder from the case as well.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">ID of the agency to which this case belongs.</param>
        /// <param name="caseId">Case identifier.</param>
        /// <param name="folderId">The identifier of the folder to remove from the case.</param>
        /// <param name="removeEvidenceFromCase"> (optional, default to false)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDeleteWithHttpInfoAsync(Guid agencyId, Guid caseId, Guid folderId, bool removeEvidenceFromCase = default, System.Threading.CancellationToken cancellationToken = default)
        {
            // A fresh options object is built for every call, so headers and parameters never
            // carry over from one request to the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // This request sends no body, so no content type is listed. The Content-Type header is
            // added below only if a value comes back from the selection.
            string[] _contentTypes = new string[] {
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            // With an empty list there may be nothing to select. The null check keeps an empty
            // Content-Type header off the request.
            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Each of the three keys added here must match a placeholder in the path template
            // exactly, since the template is filled from these keys.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.PathParameters.Add("folderId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId)); // path parameter
            // The flag is always sent as a query value, even when it is false, so the server
            // always receives an explicit choice about removing the evidence as well.
            requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "removeEvidenceFromCase", removeEvidenceFromCase));

            // authentication (Authorization) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header is added only when a token is configured and no Authorization
                // header is already present. An empty or null token means the request goes out
                // without authentication.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            var localVarResponse = await this.AsynchronousClient.DeleteAsync<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete200Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders/{folderId}", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Responses are checked only when a factory is set. A null result from the factory
            // means the response is accepted and returned as is.
            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdDelete", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned, including status and headers, for callers that need
            // more than the body.
            return localVarResponse;
        }

        /// <summary>
        /// Remove evidence from the specified folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">ID of the agency to which this case belongs.</param>
        /// <param name="caseId">Case identifier.</param>
        /// <param name="folderId">Folder identifier.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">Only include the evidence references that you want to remove from the folder in this request.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response</returns>
        public async System.Threading.Tasks.Task<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteAsync(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // Only the deserialized body is returned, and the status code and headers are dropped.
            // Call the WithHttpInfo variant when those are needed.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response> localVarResponse = await V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteWithHttpInfoAsync(agencyId, caseId, folderId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Remove evidence from the specified folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">ID of the agency to which this case belongs.</param>
        /// <param name="caseId">Case identifier.</param>
        /// <param name="folderId">Folder identifier.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest">Only include the evidence references that you want to remove from the folder in this request.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteWithHttpInfoAsync(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest' is set
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete");

            // A fresh options object is built for every call, so headers and parameters never
            // carry over from one request to the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Each of the three keys added here must match a placeholder in the path template
            // exactly, since the template is filled from these keys.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.PathParameters.Add("folderId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId)); // path parameter
            // This DELETE carries a body. Only the evidence references placed in this request are
            // removed from the folder, so anything left out stays in it.
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest;

            // authentication (Authorization) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header is added only when a token is configured and no Authorization
                // header is already present. An empty or null token means the request goes out
                // without authentication.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // The body set above goes out with this DELETE request. Changing it to a call that
            // drops the body would lose the list of evidence to remove.
            var localVarResponse = await this.AsynchronousClient.DeleteAsync<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders/{folderId}/evidence", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Responses are checked only when a factory is set. A null result from the factory
            // means the response is accepted and returned as is.
            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned, including status and headers, for callers that need
            // more than the body.
            return localVarResponse;
        }
    }
}
