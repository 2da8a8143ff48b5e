using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IOrganizeApi
    {
        /// <summary>
        /// Update group of evidence Can assign multiple evidence to a group or move them from one group to another. 
        /// </summary>
        /// <exception cref="OrganizeApi.V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest"> (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatch(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest))
        {
            // The response is discarded, so errors reach the caller only through ExceptionFactory
            // or an exception raised by the client itself.
            V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchWithHttpInfo(agencyId, evidenceId, v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest);
        }

        /// <summary>
        /// Update group of evidence Can assign multiple evidence to a group or move them from one group to another. 
        /// </summary>
        /// <exception cref="OrganizeApi.V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest"> (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchWithHttpInfo(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest))
        {
            // A fresh RequestOptions is built on every call, so headers, path values and body from
            // one request never carry over into the next.
            RequestOptions requestOptionsint = new RequestOptions();

            // The body is sent with the partner's versioned media type rather than plain JSON; the
            // route template below is under the matching /v2 prefix.
            string[] _contentTypes = new string[] {
                "application/vnd.partner.v2+json"
            };

            // to determine the Content-Type header
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            // The Content-Type header is added only when a type was selected; on null, no header
            // is set.
            if (localVarHttpContentType != null)
                requestOptionsint.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
            };

            // The accept list is empty because this PATCH returns no body. The Accept header is
            // added only if the selection still yields a value.
            var localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptionsint.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Each key must match a placeholder in the route template, here {agencyId}, so the
            // client can substitute it. A misspelled key leaves the placeholder unfilled.
            requestOptionsint.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId, null)); // path parameter
            requestOptionsint.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId, null)); // path parameter
            // The request body is optional and defaults to null, so a call without it still sends
            // the PATCH with whatever body the client produces for null.
            requestOptionsint.Data = v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest;

            // authentication (OauthP2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptionsint.HeaderParameters.ContainsKey("Authorization"))
            {
                // At this point the options hold only Content-Type and Accept, so the ContainsKey
                // check is always false here. The token alone decides the header: null or empty
                // sends the request with no Authorization header.
                requestOptionsint.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Patch<Object>("/v2/agencies/{agencyId}/evidence/{evidenceId}/evidenceGroup", requestOptionsint, this.Configuration);

            // If no ExceptionFactory is set, nothing here throws for an error status. The caller
            // then gets the raw response and must check its status itself.
            if (ExceptionFactory != null)
            {
                // The operation name is passed so the factory can build an error that names this
                // call.
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatch", localVarResponse);
                // A factory may return null for a response it accepts; only a non-null result is
                // thrown.
                if (_exception != null) throw _exception;
            }

            // The response is typed as Object because the endpoint defines no body. Callers of
            // this overload get status and headers, not a model.
            return localVarResponse;
        }

        /// <summary>
        /// Update group of evidence Can assign multiple evidence to a group or move them from one group to another. 
        /// </summary>
        /// <exception cref="OrganizeApi.V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest), CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, so a caller that blocks on this task does not deadlock on it.
            await V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchWithHttpInfoAsync(agencyId, evidenceId, v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Removes access groups from the specified evidence.
        /// </summary>
        /// <exception cref="OrganizeApi.V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <returns>V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        public V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDelete(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest))
        {
            // This returns only the deserialized body; status code and headers are dropped. Use
            // the WithHttpInfo overload to see them.
            ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> localVarResponse = V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteWithHttpInfo(agencyId, evidenceId, v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Removes access groups from the specified evidence.
        /// </summary>
        /// <exception cref="OrganizeApi.V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        public ApiResponse< V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest > V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteWithHttpInfo(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest))
        {
            // This DELETE carries a body. The body names the access groups to unlink, using the
            // same request type as the POST that links them.
            RequestOptions requestOptionsint = new RequestOptions();

            // The body is sent with the same versioned media type used when linking, so one
            // request object serves both calls.
            string[] _contentTypes = new string[] {
                "application/vnd.partner.v2+json"
            };

            // to determine the Content-Type header
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptionsint.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.partner.v2+json"
            };

            var localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptionsint.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // The keys must match {agencyId} and {evidenceId} in the route for substitution to
            // work.
            requestOptionsint.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId, null)); // path parameter
            requestOptionsint.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId, null)); // path parameter
            // The payload is attached to a DELETE. It is sent only if the underlying client writes
            // bodies for DELETE requests.
            requestOptionsint.Data = v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest;

            // authentication (OauthP2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptionsint.HeaderParameters.ContainsKey("Authorization"))
            {
                // The Authorization header is added only for a non-empty token. No earlier step
                // sets Authorization, so the token is the only source here.
                requestOptionsint.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Delete<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>("/v2/agencies/{agencyId}/evidence/{evidenceId}/relationships/categories", requestOptionsint, this.Configuration);

            // With no factory configured, an error response passes through, and Data may not hold
            // a valid model.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDelete", localVarResponse);
                // The factory decides which responses count as failures. A null result means the
                // response is returned as is.
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Associate evidence with access groups
        /// </summary>
        /// <exception cref="OrganizeApi.V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <returns>V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        public V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPost(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest))
        {
            // Linking and unlinking use the same request and response type, so the returned model
            // has the request's shape.
            ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> localVarResponse = V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostWithHttpInfo(agencyId, evidenceId, v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Associate evidence with access groups
        /// </summary>
        /// <exception cref="OrganizeApi.V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        public ApiResponse< V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest > V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostWithHttpInfo(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest))
        {
            // The options are rebuilt per call, so the POST and DELETE on the same route share
            // nothing at run time.
            RequestOptions requestOptionsint = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.partner.v2+json"
            };

            // to determine the Content-Type header
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptionsint.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.partner.v2+json"
            };

            var localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptionsint.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Both identifiers fill the same route used by the DELETE, /relationships/categories.
            // Only the HTTP method decides link versus unlink.
            requestOptionsint.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId, null)); // path parameter
            requestOptionsint.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId, null)); // path parameter
            // The body holds the access groups to link. It is optional, so a null body is still
            // posted.
            requestOptionsint.Data = v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest;

            // authentication (OauthP2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptionsint.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header is added only when a token is configured and no Authorization
                // header is present, which at this point is always the case.
                requestOptionsint.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>("/v2/agencies/{agencyId}/evidence/{evidenceId}/relationships/categories", requestOptionsint, this.Configuration);

            // When ExceptionFactory is null, a failed POST is returned to the caller like a
            // success.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPost", localVarResponse);
                // Only a non-null exception from the factory is thrown; null means the response is
                // accepted.
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }
    }
}
