/*
 * Synchronous calls for three case endpoints under /v2/agencies/{agencyId}/cases/{caseId}: a POST
 * on the case, a DELETE on its evidence relationship, and a POST on its note relationship. Each
 * plain method delegates to its WithHttpInfo partner and returns only the response Data. The
 * partner builds a fresh RequestOptions with JSON:API Content-Type and Accept headers, the two
 * GUID path parameters, the request body and a bearer token from Configuration, then sends it
 * through Client. When ExceptionFactory is set, it receives the operation name and the response
 * and may return an exception to throw. Only the note POST rejects a null body before sending.
 */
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
        public V2AgenciesAgencyIdCasesCaseIdPost200Response V2AgenciesAgencyIdCasesCaseIdPost(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdPostRequest v2AgenciesAgencyIdCasesCaseIdPostRequest = default)
        {
            // Delegates to the WithHttpInfo variant, so header building, authentication and
            // exception mapping stay in one place. The status code and headers are dropped and
            // only the body model is returned. The body parameter defaults to null and is passed
            // on unchecked.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdPost200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdPostWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdPostRequest);
            // An exception thrown by the WithHttpInfo call propagates, and this line is then never
            // reached.
            return localVarResponse.Data;
        }

        /// <inheritdoc />
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdPost200Response> V2AgenciesAgencyIdCasesCaseIdPostWithHttpInfo(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdPostRequest v2AgenciesAgencyIdCasesCaseIdPostRequest = default)
        {
            // A new RequestOptions is created for every call, so headers and path parameters from
            // one request are not carried into the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // Both the content-type list and the accept list hold the single JSON:API media type,
            // which the ClientUtils selectors choose from.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            // The header is added only when the selector returns a non-null value, so a null
            // result leaves Content-Type unset rather than adding a null entry.
            String localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // Uses the same null guard as Content-Type. A null result sends the request without an
            // Accept header.
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);


            // These keys must match the {agencyId} and {caseId} placeholders in the path template
            // passed to Client.Post, or the URL will not be filled in.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null)); // path parameter
            // The body may be null here because the parameter is optional and is not checked,
            // unlike the note POST.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdPostRequest;

            // authentication (bearerHttpAuthentication) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The request was created a few lines above, so the ContainsKey test cannot find
                // an earlier Authorization header. A null or empty AccessToken sends the request
                // with no Authorization header at all.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<V2AgenciesAgencyIdCasesCaseIdPost200Response>("/v2/agencies/{agencyId}/cases/{caseId}", requestOptions, Configuration);
            // ExceptionFactory is optional. When it is null, no mapping happens here and the
            // response is returned as the client produced it.
            if (ExceptionFactory != null)
            {
                // The operation name tells the factory which call produced this response. A null
                // result from the factory means the response is accepted.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdPost", localVarResponse);
                if (exception != null) throw exception;
            }

            // Returns the full response, with status, headers and Data, for callers that need more
            // than the body model.
            return localVarResponse;
        }


        /// <inheritdoc />
        public Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDelete(System.Guid agencyId, System.Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest = default)
        {
            // Sends a DELETE to the evidence relationship. It uses the AddEvidenceToCase request
            // and response models, and its body is optional, as with the case POST.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfo(agencyId, caseId, addEvidenceToCaseRequest);
            return localVarResponse.Data;
        }

        /// <inheritdoc />
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfo(System.Guid agencyId, System.Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest = default)
        {
            // Repeats the request-building steps of the case POST. Only the HTTP verb, the
            // relationships/evidence path and the body model differ.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            // The Content-Type header is set even though the verb is DELETE, because a body can be
            // attached below.
            String localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);


            // The identifiers are formatted without Configuration here.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            // The key must match {caseId} in the relationships/evidence template used by
            // Client.Delete.
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null)); // path parameter
            // The body travels with the DELETE. It defaults to null and is not validated before
            // sending.
            requestOptions.Data = addEvidenceToCaseRequest;

            // authentication (bearerHttpAuthentication) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Uses the same bearer rule as the case POST: the header is added only for a
                // non-empty token.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Delete<Norderio.Partner.Api.Client.Cases.Model.AddEvidenceToCase200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/evidence", requestOptions, Configuration);
            if (ExceptionFactory != null)
            {
                // Passes this operation's own name, so a shared factory can tell a failed evidence
                // delete apart from the case and note calls.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDelete", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned unchanged when no exception was produced.
            return localVarResponse;
        }

        /// <inheritdoc />
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest)
        {
            // Unlike the other two operations, this one requires its body and gives it no default
            // value.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest);
            return localVarResponse.Data;
        }

        /// <inheritdoc />
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfo(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest)
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest' is set
            if (v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest' when calling ManageApi->V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost");

            // Execution reaches this point only after the null check above, which throws
            // ApiException with status 400 locally, before any request is built or sent.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };


            // Uses the same header selection as the other two operations, with the same null
            // guards.
            String localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);


            // Fills the path parameters for the relationships/note template used by Client.Post.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId, null)); // path parameter
            // Here the body is known to be non-null, unlike in the other two operations.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest;

            // authentication (bearerHttpAuthentication) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is added only when it is non-empty. Otherwise the note is posted
                // without credentials.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/note", requestOptions, Configuration);
            // Exception mapping works the same way as in the other operations and is skipped when
            // no factory is configured.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost", localVarResponse);
                if (exception != null) throw exception;
            }

            // Returns the response, including Data, to the plain wrapper or to a direct caller.
            return localVarResponse;
        }
    }
}
