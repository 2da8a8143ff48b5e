/*
 * Sends PATCH requests that change an evidence item's location, title and external ID under an
 * agency, and passes a managed-metadata deletion call through. Each operation has a WithHttpInfo
 * method that returns the whole ApiResponse, and a shorter wrapper that returns only its Data or
 * nothing. Every WithHttpInfo method builds a fresh RequestOptions in the same order: negotiation
 * headers, the agencyId and evidenceId path parameters, the request body, then a bearer
 * Authorization header from Configuration.AccessToken. Synchronous methods send through Client and
 * asynchronous ones through AsynchronousClient, both with the shared Configuration. The optional
 * ExceptionFactory then gets a chance to turn the response into an exception before anything is
 * returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    public partial class OrganizeApi : IDisposable, IOrganizeApi, IOrganizeApiSync, IApiAccessor, IOrganizeApiAsync
    {
        /// <summary>
        /// Awaits the WithHttpInfo variant and returns only its Data, so the rest of the
        /// ApiResponse is dropped; any exception thrown there propagates unchanged to the caller.
        /// </summary>
        public async System.Threading.Tasks.Task<UpdateEvidenceLocationRequest> UpdateEvidenceLocationAsync(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest updateEvidenceLocationRequest = default, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) lets the continuation run without resuming on the caller's
            // synchronization context.
            ApiResponse<UpdateEvidenceLocationRequest> localVarResponse = await UpdateEvidenceLocationWithHttpInfoAsync(agencyId, evidenceId, updateEvidenceLocationRequest, cancellationToken).ConfigureAwait(false);
            // The response body is typed as UpdateEvidenceLocationRequest, the same type that was
            // sent as the request body.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Builds and sends PATCH /v1/agencies/{agencyId}/evidence/{evidenceId}/location; both IDs
        /// are Guids, which cannot be null, so there is no up-front parameter check.
        /// </summary>
        public async System.Threading.Tasks.Task<ApiResponse<UpdateEvidenceLocationRequest>> UpdateEvidenceLocationWithHttpInfoAsync(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest updateEvidenceLocationRequest = default, CancellationToken cancellationToken = default)
        {
            // A new options object per call keeps headers, path parameters and body from carrying
            // over from one call to the next.
            RequestOptions localVarRequestOptions = new RequestOptions();

            // The JSON entry here is what SelectHeaderAccept chooses from when setting the Accept
            // header below.
            string[] _accepts = [
                "application/json"
            ];

            // Only one candidate body media type is offered, so SelectHeaderContentType has a
            // single entry to pick from.
            string[] _contentTypes = [
                "application/*+json"
            ];

            string localVarContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            // Content-Type is added only when the selector returns a value; a null result leaves
            // the header off entirely.
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = ClientUtils.SelectHeaderAccept(_accepts);
            // Same rule as Content-Type: a null selection means no Accept header is sent.
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // ParameterToString turns each Guid into text stored under a key that matches the
            // {agencyId} or {evidenceId} placeholder in the route passed to PatchAsync.
            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body parameter defaults to default, so Data can be null here; it is attached as
            // given.
            localVarRequestOptions.Data = updateEvidenceLocationRequest;
            // The bearer header is added only when an access token is configured and no
            // Authorization header is already present; a null or empty token means the request
            // goes out without an Authorization header.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Example: with AccessToken set to abc, the header value becomes Bearer abc, with
                // a single space after Bearer.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The route still holds its braces at this point; the IDs come from PathParameters,
            // and the cancellation token is forwarded along with the request.
            var localVarResponse = await this.AsynchronousClient.PatchAsync<UpdateEvidenceLocationRequest>("/v1/agencies/{agencyId}/evidence/{evidenceId}/location", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // With no ExceptionFactory configured, this method performs no check of its own and
            // returns the response as received.
            if (ExceptionFactory != null)
            {
                // The operation name lets one factory tell calls apart; a null result means the
                // response is accepted and returned.
                Exception exception = ExceptionFactory("UpdateEvidenceLocation", localVarResponse);
                if (exception != null) throw exception;
            }

            // The whole ApiResponse is returned rather than just Data, for callers that need more
            // than the body.
            return localVarResponse;
        }


        /// <summary>
        /// Synchronous title update; its response is discarded, so failure reaches the caller only
        /// as an exception.
        /// </summary>
        public void UpdateEvidenceTitle(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = default)
        {
            UpdateEvidenceTitleWithHttpInfo(agencyId, evidenceId, updateEvidenceTitleRequest);
        }

        /// <summary>
        /// Sends PATCH .../title through the blocking Client; because the IDs are strings, a null
        /// agencyId or evidenceId throws ApiException with code 400 before any request is built.
        /// </summary>
        public ApiResponse<object> UpdateEvidenceTitleWithHttpInfo(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = default)
        {
            // verify the required parameter 'agencyId' is set
            if (agencyId == null)
                throw new ApiException(400, "Missing required parameter 'agencyId' when calling OrganizeApi->UpdateEvidenceTitle");
            // verify the required parameter 'evidenceId' is set
            if (evidenceId == null)
                throw new ApiException(400, "Missing required parameter 'evidenceId' when calling OrganizeApi->UpdateEvidenceTitle");

            RequestOptions localVarRequestOptions = new RequestOptions();

            // No Accept types are listed, so whatever SelectHeaderAccept yields for an empty list
            // decides whether an Accept header is sent at all.
            string[] _accepts = [

            ];

            string[] _contentTypes = [
                "application/*+json"
            ];

            string localVarContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // An empty string passes the null checks above and is still placed into the path as
            // is.
            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.Data = updateEvidenceTitleRequest;
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Blocking call with no cancellation token; the reply is typed as object and
            // UpdateEvidenceTitle does not read it.
            var localVarResponse = this.Client.Patch<object>("/v1/agencies/{agencyId}/evidence/{evidenceId}/title", localVarRequestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // The async title method passes the same operation name, so one factory rule
                // applies to both.
                Exception exception = ExceptionFactory("UpdateEvidenceTitle", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Awaits the async WithHttpInfo variant and discards the ApiResponse it returns.
        /// </summary>
        public async System.Threading.Tasks.Task UpdateEvidenceTitleAsync(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = default, CancellationToken cancellationToken = default)
        {
            await UpdateEvidenceTitleWithHttpInfoAsync(agencyId, evidenceId, updateEvidenceTitleRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the same title request as the synchronous version and sends it through
        /// AsynchronousClient with the caller's cancellation token.
        /// </summary>
        public async System.Threading.Tasks.Task<ApiResponse<object>> UpdateEvidenceTitleWithHttpInfoAsync(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = default, CancellationToken cancellationToken = default)
        {
            RequestOptions localVarRequestOptions = new RequestOptions();

            string[] _accepts = [

            ];

            string[] _contentTypes = [
                "application/*+json"
            ];

            string localVarContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // String IDs are converted with ParameterToString just like the Guid IDs of the other
            // operations.
            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.Data = updateEvidenceTitleRequest;
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The cancellation token and ConfigureAwait(false) are handled the same way as in the
            // location call.
            var localVarResponse = await this.AsynchronousClient.PatchAsync<object>("/v1/agencies/{agencyId}/evidence/{evidenceId}/title", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // Reuses the operation name from the synchronous title call.
                Exception exception = ExceptionFactory("UpdateEvidenceTitle", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }


        /// <summary>
        /// Update external Id
        /// </summary>
        /// <remarks>
        /// 
        ///  Either use this endpoint in conjunction with the Post **v1/agencies/{agencyId}/evidence** endpoint if the ExternalId isn’t being set in the Post, or update any existing ExternalId for any evidence that already exists and has an ExternalId attribute.
        ///
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest">The HTTP body containing the external ID information. (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest</returns>
        public V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatch(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = default)
        {
            // Blocking call that returns only the Data of the WithHttpInfo result; the response is
            // read as the same type as the request body.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest);
            // Exceptions from the request or from ExceptionFactory propagate before Data is read.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update external Id
        /// </summary>
        /// <remarks>
        /// 
        ///  Either use this endpoint in conjunction with the Post **v1/agencies/{agencyId}/evidence** endpoint if the ExternalId isn’t being set in the Post, or update any existing ExternalId for any evidence that already exists and has an ExternalId attribute.
        ///
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest">The HTTP body containing the external ID information. (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest</returns>
        public ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = default)
        {
            // Builds the external-id PATCH; the Guid IDs need no null check, and the optional body
            // is attached even when it is null.
            RequestOptions localVarRequestOptions = new RequestOptions();

            string[] _accepts = [
                "application/json"
            ];

            // The body media type list matches the location and title requests, so all three PATCH
            // bodies are declared the same way.
            string[] _contentTypes = [
                "application/*+json"
            ];

            string localVarContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest;
            // Same token rule as the other calls: only a non-empty AccessToken adds a Bearer
            // header.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Uses the blocking Client without a cancellation token; the route ends in
            // external-id, and the path parameters fill its two placeholders.
            var localVarResponse = this.Client.Patch<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest>("/v1/agencies/{agencyId}/evidence/{evidenceId}/external-id", localVarRequestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // Factories that match on the operation name see this exact string from both the
                // sync and async external-ID calls.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Update external Id
        /// </summary>
        /// <remarks>
        /// 
        ///  Either use this endpoint in conjunction with the Post **v1/agencies/{agencyId}/evidence** endpoint if the ExternalId isn’t being set in the Post, or update any existing ExternalId for any evidence that already exists and has an ExternalId attribute.
        ///
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest">The HTTP body containing the external ID information. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest></returns>
        public async System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest>> V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = default, System.Threading.CancellationToken cancellationToken = default)
        {
            // Asynchronous form of the external-id request; the steps match the synchronous method
            // above, with the token forwarded to AsynchronousClient.
            RequestOptions localVarRequestOptions = new RequestOptions();

            string[] _accepts = [
                "application/json"
            ];

            string[] _contentTypes = [
                "application/*+json"
            ];

            string localVarContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // These path keys must stay spelled exactly like the placeholders in the route on the
            // PatchAsync call.
            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId));
            localVarRequestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId));
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest;
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Awaiting with ConfigureAwait(false) means the rest of this method does not resume on
            // the caller's synchronization context.
            var localVarResponse = await this.AsynchronousClient.PatchAsync<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest>("/v1/agencies/{agencyId}/evidence/{evidenceId}/external-id", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // A non-null exception from the factory is thrown here instead of returning the
                // response.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            // The returned ApiResponse is the one the wrapper below unwraps to Data.
            return localVarResponse;
        }

        /// <summary>
        /// Update external Id
        /// </summary>
        /// <remarks>
        /// 
        ///  Either use this endpoint in conjunction with the Post **v1/agencies/{agencyId}/evidence** endpoint if the ExternalId isn’t being set in the Post, or update any existing ExternalId for any evidence that already exists and has an ExternalId attribute.
        ///
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest">The HTTP body containing the external ID information. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest</returns>
        public async System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = default, CancellationToken cancellationToken = default)
        {
            // Unwraps Data from the async WithHttpInfo result; everything else in the response is
            // discarded.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Deletes managed metadata on one evidence item, passing the optional request object
        /// along, and returns nothing.
        /// </summary>
        public void V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDelete(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest = default)
        {
            // The response from the WithHttpInfo call is ignored, so callers learn of failure only
            // from exceptions.
            V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest);
        }
    }
}
