using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Cases.Api
{

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi, IManageApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IManageApiAsync
    {
        /// <inheritdoc />
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>> AddEvidenceToFolderWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, AddEvidenceToFolderRequest addEvidenceToFolderRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The body is sent as a JSON:API document; the Accept list below holds plain JSON, so
            // the two media types differ for this call.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                 "application/json"
            };


            // Content-Type is added only when SelectHeaderContentType returns a value; on null the
            // request goes out without it.
            String localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);


            // Each key must match a placeholder in the path template passed to PostAsync; a
            // missing key leaves that placeholder in the URL.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, Configuration)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, Configuration)); // path parameter
            requestOptions.PathParameters.Add("folderId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId, Configuration)); // path parameter
            // The request object becomes the body; its serialization is left to the client.
            requestOptions.Data = addEvidenceToFolderRequest;

            // authentication (bearerHttpAuthentication) required
            if (Configuration.AccessToken != null)
            {
                // The token is added whenever it is non-null, so an empty token still sends a bare
                // "Bearer " header, unlike the synchronous methods, which skip an empty token.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.Client.PostAsync<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>("/{agencyId}/cases/{caseId}/relationships/folders/{folderId}/", requestOptions, Configuration, cancellationToken).ConfigureAwait(false);

            // The factory decides which responses count as failures; when it returns null, the
            // response is handed back to the caller as is.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets one shared factory build a message naming
                // the call that failed.
                Exception _exception = ExceptionFactory("AddEvidenceToFolder", localVarResponse);
                if (_exception != null) throw _exception;
            }

            // The full response comes back, including status and headers, so callers can read more
            // than the payload.
            return localVarResponse;
        }

        /// <inheritdoc />
        public V2AgenciesAgencyIdCasesCaseIdPost200Response V2AgenciesAgencyIdCasesCaseIdPost(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdPostRequest v2AgenciesAgencyIdCasesCaseIdPostRequest = default)
        {
            // The synchronous wrapper keeps only the payload; status and headers are dropped, and
            // the exception factory still runs inside the WithHttpInfo call.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdPost200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdPostWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdPostRequest);
            return localVarResponse.Data;
        }

        /// <inheritdoc />
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdPost200Response> V2AgenciesAgencyIdCasesCaseIdPostWithHttpInfo(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdPostRequest v2AgenciesAgencyIdCasesCaseIdPostRequest = default)
        {
            // A new options object per call keeps headers and path values from leaking between
            // requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            String localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);


            // Null is passed instead of Configuration, so any formatting that ParameterToString
            // takes from Configuration does not apply to these path values.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null)); // path parameter
            // The request is optional and defaults to null; no null check is made, so a null body
            // is passed on to the client.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdPostRequest;

            // authentication (bearerHttpAuthentication) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<V2AgenciesAgencyIdCasesCaseIdPost200Response>("/{agencyId}/cases/{caseId}", requestOptions, Configuration);
            // Throws only when the factory is set and returns an exception; otherwise a failed
            // response is returned like a successful one.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdPost", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }


        /// <inheritdoc />
        public Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDelete(System.Guid agencyId, System.Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest = default)
        {
            // The delete response type is shared with the add-evidence operation, so removal and
            // addition return the same model.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfo(agencyId, caseId, addEvidenceToCaseRequest);
            return localVarResponse.Data;
        }

        /// <inheritdoc />
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfo(System.Guid agencyId, System.Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            String localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);


            // The identifiers are formatted without Configuration here, while the async delete
            // passes Configuration for the same values.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null)); // path parameter
            // The evidence to remove goes in the body of a DELETE, not in the path or query.
            requestOptions.Data = addEvidenceToCaseRequest;

            // authentication (bearerHttpAuthentication) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Delete<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response>("/{agencyId}/cases/{caseId}/relationships/evidence", requestOptions, Configuration);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDelete", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <inheritdoc />
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteAsync(System.Guid agencyId, System.Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest = default, System.Threading.CancellationToken cancellationToken = default)
        {
            // The async wrapper awaits without capturing the context, so it can be awaited from
            // code that holds a synchronization context.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfoAsync(agencyId, caseId, addEvidenceToCaseRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <inheritdoc />
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest = default, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/json"
            };


            String localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);
            // This async delete asks for "application/json", while the synchronous delete asks for
            // "application/vnd.api+json" on the same path.
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Unlike the synchronous delete, these values are formatted with Configuration.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, Configuration));
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, Configuration));
            requestOptions.Data = addEvidenceToCaseRequest;

            // authentication (bearerHttpAuthentication) required
            if (Configuration.AccessToken != null)
            {
                // Adds the header whenever the token is non-null, so an empty token yields "Bearer
                // " with nothing after it; the synchronous delete checks IsNullOrEmpty instead.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.Client.DeleteAsync<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response>("/{agencyId}/cases/{caseId}/relationships/evidence", requestOptions, Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // The operation name matches the synchronous delete, so the factory cannot tell
                // the two variants apart.
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDelete", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <inheritdoc />
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest)
        {
            // The wrapper returns only the payload; a null request fails inside WithHttpInfo
            // before any request is sent.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest);
            return localVarResponse.Data;
        }

        /// <inheritdoc />
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfo(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest)
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest' is set
            if (v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest' when calling ManageApi->V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost");

            // Options are built only after the required body has been checked, so a missing body
            // never reaches the network.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            String localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);


            // Path values use null formatting configuration, in line with the other synchronous
            // calls here.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null)); // path parameter
            // The note request is required and checked above, so the body here is never null.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest;

            // authentication (bearerHttpAuthentication) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // An Authorization header is added only when none exists yet, which keeps
                // HeaderParameters.Add from failing on a duplicate key.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response>("/{agencyId}/cases/{caseId}/relationships/note", requestOptions, Configuration);
            // With no factory configured, error statuses are returned to the caller rather than
            // thrown.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost", localVarResponse);
                if (exception != null) throw exception;
            }

            // The note response carries status and headers along with the deserialized payload.
            return localVarResponse;
        }
    }
}
