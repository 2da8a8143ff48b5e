/*
 * Builds and sends three synchronous HTTP calls that manage the folders of a case: a PATCH that
 * links a resource to a folder, a POST that imports files into a folder, and a POST that creates a
 * folder. Each WithHttpInfo method rejects a null body, fills a new RequestOptions with JSON:API
 * content and accept headers, GUID path parameters, the body and an optional sf-token header, then
 * sends it through this.Client with this.Configuration. The response then goes to
 * ExceptionFactory, if set, which can turn it into a thrown exception. The import and create calls
 * also have short wrappers that return only the response Data.
 */
using System;
using System.Net.Http;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : System.IDisposable, IManageApi, IManageApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IManageApiAsync
    {
        /// <summary>
        /// Adds a folder relationship for a given addable resource with this folder.
        /// </summary>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest"></param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response</returns>
        public ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchWithHttpInfo(Guid agencyId, Guid caseId, Guid folderId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest)
        {
            // Only the body can be null here, because the three Guid parameters are value types
            // and Guid.Empty passes through unchecked. The 400 ApiException is raised locally,
            // before any request is built, so nothing is sent.
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest == null)
                throw new ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch");

            // A new options object on every call keeps headers and path values from one request
            // out of the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            string _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // When the selector returns null, the header is left out rather than added with an
            // empty value.
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            var _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            requestOptions.PathParameters.Add("folder_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId));
            // The body object is handed over as it is, and turning it into the request payload is
            // left to this.Client.
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest;

            // authentication (sf-token) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("sf-token"))
            {
                // The token is added only when Configuration.AccessToken is non-empty and no
                // sf-token header is already present, so a header set earlier on these options is
                // kept. For a token "abc" the header value becomes "Bearer abc".
                requestOptions.HeaderParameters.Add("sf-token", "Bearer " + this.Configuration.AccessToken);
            }

            // The call blocks until the PATCH returns, and the response body is read into the 200
            // response model.
            var localVarResponse = this.Client.Patch<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders/{folder_id}", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // The operation name lets one shared ExceptionFactory tell calls apart. A null
                // result means the response is accepted. When ExceptionFactory itself is null, the
                // response is returned whatever its status.
                Exception? exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            // Returning the whole ApiResponse, not just Data, lets callers look at more than the
            // parsed body.
            return localVarResponse;
        }

        /// <summary>
        /// Adds files to a Folder.
        /// </summary>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest"></param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest)
        {
            // All checks, header setup and error mapping happen in the WithHttpInfo method, so
            // this wrapper adds no handling of its own.
            ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> localVarResponse = V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostWithHttpInfo(agencyId, caseId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest);
            // Only the parsed body is passed on, so callers of this overload cannot see the rest
            // of the response.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Adds files to a Folder.
        /// </summary>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest"></param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        public ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostWithHttpInfo(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest)
        {
            // As in the PATCH call, a null body ends the call with a local 400 ApiException before
            // any HTTP traffic.
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest == null)
                throw new ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost");

            // Per-call options again, so the sf-token check below sees only headers added during
            // this call.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            string _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            var _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            // Only agency_id and case_id are needed, because the import template has no folder
            // placeholder; any folder reference must therefore travel in the body.
            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            // The import request model is sent unchanged as the POST body.
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPostRequest;

            // authentication (sf-token) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("sf-token"))
            {
                // The ContainsKey check stops a second sf-token entry when one is already set on
                // these options.
                requestOptions.HeaderParameters.Add("sf-token", "Bearer " + this.Configuration.AccessToken);
            }

            // Same flow as the PATCH, but sent as a POST to the fixed "import" segment under the
            // case's folder relationships.
            var localVarResponse = this.Client.Post<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders/import", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // The import operation name goes to ExceptionFactory so it can map this call's
                // failures on its own.
                Exception? exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned unchanged when no exception was produced.
            return localVarResponse;
        }

        /// <summary>
        /// Create a Folder for a Case.
        /// </summary>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest"></param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response</returns>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest)
        {
            // The create wrapper follows the same pattern as the import wrapper, passing its
            // arguments straight through.
            ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response> localVarResponse = V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostWithHttpInfo(agencyId, caseId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest);
            // Data is whatever the client parsed into the create response model, returned after
            // ExceptionFactory has had its chance to throw.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Create a Folder for a Case.
        /// </summary>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest"></param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response</returns>
        public ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostWithHttpInfo(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest)
        {
            // The create body is required, so a null one ends the call with a 400 ApiException
            // before a request is formed.
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest == null)
                throw new ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            string _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            var _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostRequest;

            // authentication (sf-token) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("sf-token"))
            {
                // Authentication works as in the other two calls: no header is sent when the token
                // is null or empty.
                requestOptions.HeaderParameters.Add("sf-token", "Bearer " + this.Configuration.AccessToken);
            }

            var localVarResponse = this.Client.Post<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost200Response>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // The create operation name lets ExceptionFactory tell this failure apart from the
                // import POST, which uses the same HTTP verb.
                Exception? exception = ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPost", localVarResponse);
                if (exception != null) throw exception;
            }

            // The caller receives the ApiResponse exactly as the client returned it.
            return localVarResponse;
        }
    }
}
