using System;
using System.Net;
using System.Net.Mime;
using Newtonsoft.Json;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi, IManageApiSync, IApiAccessor, IManageApiAsync
    {
        /// <summary>
        /// Delete evidence from a folder.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public ID of an Agency</param>
        /// <param name="caseId">The public ID of a case</param>
        /// <param name="folderId">The folder public ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest"></param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response</returns>
        public Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest)
        {
            // This is a thin synchronous wrapper. All validation, headers and error mapping happen
            // in the WithHttpInfo method below.
            return V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteWithHttpInfo(agencyId, caseId, folderId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest).Data;
        }

        /// <summary>
        /// Delete evidence from a folder.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public ID of an Agency</param>
        /// <param name="caseId">The public ID of a case</param>
        /// <param name="folderId">The folder public ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest"></param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteWithHttpInfo(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest)
        {
            // These checks run before any request state is built, so a missing argument fails
            // locally with status 400 and nothing is sent.
            if (agencyId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete");
            if (caseId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'caseId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete");
            if (folderId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'folderId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete");
            // The request body is required because this DELETE carries a JSON:API body that names
            // the evidence to remove.
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete");

            // Each call gets its own RequestOptions, so headers and path values never leak between
            // calls on a shared ManageApi instance.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The server expects JSON:API media type for the body, not plain application/json.
            string[] contentTypes = new string[] {
                "application/vnd.api+json"
            };
            string contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(contentTypes);
            // Content-Type is added only when a type was selected. Dictionary Add would throw if
            // the same key were added twice, so each header is added once.
            if (contentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", contentType);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                "application/vnd.api+json"
            };
            string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Accept is added only when a value was selected.
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // The keys here must match the {agencyId}, {caseId} and {folderId} placeholders in the
            // path template passed to Client.Delete. A mismatched key leaves the placeholder
            // unfilled.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null));
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null));
            localVarRequestOptions.PathParameters.Add("folderId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId, null));
            // The body is attached to a DELETE request. The client serializes it with the
            // Content-Type chosen above.
            localVarRequestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest;

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // An Authorization header already present in the options is kept as is. The
                // configured token fills it only when it is absent.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    // The header value is the word Bearer, a single space, then the token. With a
                    // null or empty AccessToken, no Authorization header is sent at all.
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request
            var localVarResponse = this.Client.Delete<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders/{folderId}/evidence", localVarRequestOptions, this.Configuration);
            // ExceptionFactory is the hook that turns a completed response into an error. Without
            // it, non-success responses are returned to the caller instead of thrown.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell which endpoint produced the
                // response.
                Exception exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete", localVarResponse);
                // A null result from the factory means the response is accepted and returned
                // unchanged.
                if (exception != null) throw exception;
            }
            // The raw ApiResponse keeps the status code, headers and the deserialized Data
            // together.
            return localVarResponse;
        }

        /// <summary>
        /// Move a folder under another folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public ID of an Agency</param>
        /// <param name="caseId">The public ID of a case</param>
        /// <param name="folderId">The folder public ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest"></param>
        public void V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest)
        {
            // The move endpoint has no response model. The ApiResponse<object> is discarded, so
            // success is signalled only by the absence of an exception.
            V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutWithHttpInfo(agencyId, caseId, folderId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest);
        }

        /// <summary>
        /// Move a folder under another folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public ID of an Agency</param>
        /// <param name="caseId">The public ID of a case</param>
        /// <param name="folderId">The folder public ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest"></param>
        /// <returns>ApiResponse of Object(void)</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<object> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutWithHttpInfo(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest)
        {
            // These required-argument checks throw ApiException with status 400 before any request
            // is built.
            if (agencyId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");
            if (caseId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'caseId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");
            if (folderId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'folderId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");
            // The move target travels in the PUT body, so the request object is required.
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");

            // Options are created fresh for each call and are not shared between requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The PUT body is sent as JSON:API content.
            string[] localVarHttpContentTypes = new string[] {
                "application/vnd.api+json"
            };
            // Content-Type is added only when one is selected.
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
            };
            // The Accept list for this operation is empty because the endpoint declares no
            // response body. An Accept header is added only if selection still yields a value.
            string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // These keys fill the placeholders in the /move path template, and the names must
            // match exactly.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null));
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null));
            localVarRequestOptions.PathParameters.Add("folderId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId, null));
            // The body names where the folder is moved to.
            localVarRequestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest;

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // An Authorization header already in the options is never overwritten.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    // The bearer header is built from the configured token only when that token is
                    // non-empty.
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request

            var localVarResponse = this.Client.Put<object>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders/{folderId}/move", localVarRequestOptions, this.Configuration);
            // Without an ExceptionFactory, error responses are returned in the ApiResponse rather
            // than thrown.
            if (ExceptionFactory != null)
            {
                // The operation name identifies the move endpoint to the factory.
                Exception exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut", localVarResponse);
                // Only a non-null exception from the factory is thrown.
                if (exception != null) throw exception;
            }

            // The response is returned as ApiResponse<object> because there is no typed payload.
            return localVarResponse;
        }

        /// <summary>
        /// Move a folder under another folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public ID of an Agency</param>
        /// <param name="caseId">The public ID of a case</param>
        /// <param name="folderId">The folder public ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // The result is awaited and dropped, so completion without an exception is the only
            // success signal. ConfigureAwait(false) avoids resuming on the caller's
            // synchronization context.
            await this.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutWithHttpInfoAsync(agencyId, caseId, folderId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Move a folder under another folder
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public ID of an Agency</param>
        /// <param name="caseId">The public ID of a case</param>
        /// <param name="folderId">The folder public ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'agencyId' is set
            if (agencyId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");
            // verify the required parameter 'caseId' is set
            if (caseId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'caseId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");
            // verify the required parameter 'folderId' is set
            if (folderId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'folderId' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");
            // verify the required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest' is set
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");

            // This is the asynchronous twin of the move request. It should be kept in step with
            // the synchronous method.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The body is sent as JSON:API content.
            string[] localVarHttpContentTypes = new string[] {
                "application/vnd.api+json"
            };
            // Content-Type is set only when a value is selected.
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
            };
            // The Accept list is empty here too, because the move endpoint returns no body.
            string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // to set the path parameter
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, this.Configuration)); // path parameter
            // ParameterToString receives this.Configuration here. The key must match the {caseId}
            // placeholder.
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, this.Configuration)); // path parameter
            // The key must match the {folderId} placeholder in the /move path.
            localVarRequestOptions.PathParameters.Add("folderId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId, this.Configuration)); // path parameter
            // The move target is sent as the PUT body.
            localVarRequestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest;

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // An existing Authorization header wins over the configured token.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    // The header is added only for a non-empty AccessToken.
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request

            var localVarResponse = await this.AsynchronousClient.PutAsync<object>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders/{folderId}/move", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The hook is consulted only after the awaited PUT finishes.
            if (ExceptionFactory != null)
            {
                // This uses the same operation name as the synchronous move, so a single factory
                // treats both alike.
                Exception exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut", localVarResponse);
                // A null from the factory lets the response through.
                if (exception != null) throw exception;
            }

            // The response is returned untyped, as ApiResponse<object>.
            return localVarResponse;
        }

        /// <summary>
        /// Update a folder.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public ID of an Agency</param>
        /// <param name="caseId">The public ID of a case</param>
        /// <param name="folderId">The folder public ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest"></param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response</returns>
        public Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest)
        {
            // Only Data is returned, which drops status and headers. Validation and error mapping
            // happen in the WithHttpInfo method.
            return V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchWithHttpInfo(agencyId, caseId, folderId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest).Data;
        }
    }
}
