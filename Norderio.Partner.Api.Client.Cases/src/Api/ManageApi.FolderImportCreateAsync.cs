using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;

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
        /// Moves the folder to a new parent. Can be used to move a subfolder to another subfolder or case and can move a case to a subfolder.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID for the administering agency.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest">Updates a folder by assigning it a new parent.</param>
        /// <param name="caseId">The ID of the case the folder will be in.</param>
        /// <param name="folderId">The ID of the folder.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse&lt;V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response&gt;</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchWithHttpInfoAsync(System.Guid agencyId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest, System.Guid caseId, System.Guid folderId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // A null body is rejected here, before any headers or request options are built, so no
            // request is sent. The 400 code matches the service's usual status for a malformed
            // request, which lets callers handle both the same way.
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch");

            // Each call builds its own RequestOptions, so headers and path parameters never carry
            // over from one request to the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The service speaks the JSON:API media type, so both the body and the expected reply
            // are declared as application/vnd.api+json rather than plain JSON.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            // The selected content type may be null. The header is only set when a value comes
            // back, so Add is never passed a null.
            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            // The same null check as for Content-Type applies to the Accept header.
            var accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            // authentication (BearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is added only when it is non-empty and no Authorization header is
                // present yet. If the token is null or empty, the request goes out without
                // credentials, and any rejection comes from the service, not from this method.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Each path parameter key matches a brace placeholder in the request path, and the
            // Guid is turned into text here. A key whose name does not match its placeholder
            // leaves that segment unfilled.
            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.PathParameters.Add("folder_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId)); // path parameter
            // This object becomes the PATCH body that names the folder's new parent. Serializing
            // it is left to the client behind AsynchronousClient.
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest;


            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PatchAsync<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders/{folder_id}", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // When an ExceptionFactory is set, it decides whether this response becomes an
            // exception, based on the operation name and the response. A null result means the
            // response is returned to the caller unchanged. When no factory is set, a non-success
            // response is also returned, not thrown.
            if (ExceptionFactory != null)
            {
                // The operation name given here is the ExceptionFactory's only way to tell this
                // call apart from the others. It has to stay in step with whatever names the
                // factory checks.
                Exception _exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch", localVarResponse);
                if (_exception != null) throw _exception;
            }

            // The whole ApiResponse is returned, so callers can read the status code and headers
            // as well as Data.
            return localVarResponse;
        }

        /// <summary>
        /// Used to import evidence from a previous case into a different case or folder. This will create a sub case for managing the newly created files.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID for the administering agency.</param>
        /// <param name="caseId">The ID of the parent case the sub case will be in.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        public async System.Threading.Tasks.Task<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostAsync(System.Guid agencyId, System.Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // This wrapper returns only the deserialized body, so the status code and headers are
            // dropped. Callers that need them should use the WithHttpInfo variant. Data can be
            // null if the response body did not deserialize into this type.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> localVarResponse = await V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostWithHttpInfoAsync(agencyId, caseId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Used to import evidence from a previous case into a different case or folder. This will create a sub case for managing the newly created files.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID for the administering agency.</param>
        /// <param name="caseId">The ID of the parent case the sub case will be in.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The request body is required. A null value stops the call here, before any request
            // options are built.
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            // This path needs only agency_id and case_id. The import endpoint identifies the
            // source evidence through the request body, not through a folder ID in the path.
            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest;

            // authentication (BearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Here the bearer header is added after the path parameters and body, while the
                // other two calls add it before them. The order has no effect because each step
                // writes to its own collection. The ContainsKey guard keeps an Authorization
                // header already present from being replaced or added twice.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }


            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders/import", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // The operation name is passed so the ExceptionFactory can tell the import call
                // apart from the other calls that share this factory.
                Exception _exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Creates a new subfolder.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID for the administering agency.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest"></param>
        /// <param name="caseId">The ID of the case the subfolder will be in.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response</returns>
        public async System.Threading.Tasks.Task<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostAsync(System.Guid agencyId, System.Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // This is a body-only wrapper over the WithHttpInfo call. Exceptions from the null
            // check and the ExceptionFactory reach the caller unchanged.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response> localVarResponse = await V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostWithHttpInfoAsync(agencyId, caseId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Creates a new subfolder.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID for the administering agency.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest"></param>
        /// <param name="caseId">The ID of the case the subfolder will be in.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The body for the new subfolder is required. A null value throws before anything is
            // sent.
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            // authentication (BearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The new subfolder has no ID yet, so only the agency and case IDs appear in the path.
            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest;


            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // A non-null exception from the ExceptionFactory is thrown, so the caller never
                // sees this response.
                Exception _exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

    }
}
