using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi
    {
        /// <summary>
        /// Test Evidence Hydration for stuck Evidence Test Evidence Hydration for stuck Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="hydrateEvidenceRequest">Evidence Hydration Request Evidence Hydration Request (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> HydrateEvidenceWithHttpInfo(Guid agencyId, HydrateEvidenceRequest? hydrateEvidenceRequest = default)
        {
            RequestOptions requestOptions = new RequestOptions();

            // Offers JSON as the only body type, because the optional request object is serialized
            // as the body.
            string[] localVarHttpContentTypes = new string[] { "application/json" };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // No Accept type is offered because this call returns no body; SelectHeaderAccept gets
            // an empty list here, and the header is skipped when it returns null.
            String[] localVarHttpHeaderAccepts = Array.Empty<String>();
            String localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter

            // body parameter
            requestOptions.Data = hydrateEvidenceRequest;

            // authentication (AgencyAuthorization) default
            if (!String.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The Authorization header is added only when an access token is configured and no
                // Authorization header is already present, so a header set earlier on these
                // options is never overwritten. An empty token sends the request without
                // credentials.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // Sends a PUT to the hydration endpoint; the {agencyId} placeholder is filled from
            // PathParameters, so the key added above must match the template name exactly.
            var localVarResponse = this.Client.Put<Object>("/v1/agencies/{agencyId}/evidence-hydration", requestOptions, this.Configuration);
            // When no ExceptionFactory is configured, error responses are returned to the caller
            // as they are and nothing is thrown; callers must then check the status on the
            // returned ApiResponse themselves.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets the factory report which call failed; a null
                // result means the response is treated as success.
                Exception? exception = ExceptionFactory("HydrateEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Test Evidence Hydration for stuck Evidence Test Evidence Hydration for stuck Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="hydrateEvidenceRequest">Evidence Hydration Request Evidence Hydration Request (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse<object></returns>
        public async System.Threading.Tasks.Task<ApiResponse<object>> HydrateEvidenceWithHttpInfoAsync(Guid agencyId, HydrateEvidenceRequest? hydrateEvidenceRequest = default, System.Threading.CancellationToken cancellationToken = default)
        {
            RequestOptions requestOptions = new RequestOptions();

            string[] localVarHttpContentTypes = new string[] { "application/json" };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String[] localVarHttpHeaderAccepts = Array.Empty<String>();
            String localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId));

            requestOptions.Data = hydrateEvidenceRequest;

            if (!String.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            var localVarResponse = await this.AsynchronousClient.PutAsync<Object>("/v1/agencies/{agencyId}/evidence-hydration", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("HydrateEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Test Evidence Hydration for stuck Evidence Test Evidence Hydration for stuck Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="hydrateEvidenceRequest">Evidence Hydration Request Evidence Hydration Request (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task HydrateEvidenceAsync(Guid agencyId, HydrateEvidenceRequest? hydrateEvidenceRequest = default, CancellationToken cancellationToken = default)
        {
            // Only completion or an exception reaches the caller; ConfigureAwait(false) avoids
            // resuming on the caller's synchronization context.
            await this.HydrateEvidenceWithHttpInfoAsync(agencyId, hydrateEvidenceRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Remove Tags from an Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="addEvidenceTagsRequest">Request to remove Tags on the Evidence (optional)</param>
        /// <returns>AddEvidenceTagsRequest</returns>
        public AddEvidenceTagsRequest RemoveEvidenceTags(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest? addEvidenceTagsRequest = default)
        {
            ApiResponse<AddEvidenceTagsRequest> localVarResponse = RemoveEvidenceTagsWithHttpInfo(agencyId, evidenceId, addEvidenceTagsRequest);
            // Returns only the deserialized body, so a caller that needs the status code or
            // headers must use the WithHttpInfo variant.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Remove Tags from an Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="addEvidenceTagsRequest">Request to remove Tags on the Evidence (optional)</param>
        /// <returns>ApiResponse of AddEvidenceTagsRequest</returns>
        public ApiResponse<AddEvidenceTagsRequest> RemoveEvidenceTagsWithHttpInfo(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest? addEvidenceTagsRequest = default)
        {
            RequestOptions requestOptions = new RequestOptions();

            string[] localVarHttpContentTypes = new string[] { "application/json" };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            String localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            // The Guid is turned into its string form to fill {evidenceId} in the route template.
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter

            // body parameter
            requestOptions.Data = addEvidenceTagsRequest;

            // authentication (AgencyAuthorization) default
            if (!String.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Same rule as the other calls: a configured token becomes a Bearer header only if
                // no Authorization header exists yet.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // Tag removal goes out as a DELETE that still carries a JSON body, so the request
            // object must be set as Data before this call or the service receives no tag list.
            var localVarResponse = this.Client.Delete<AddEvidenceTagsRequest>("/v1/agencies/{agencyId}/evidence/{evidenceId}/tags", requestOptions, this.Configuration);
            // Without an ExceptionFactory a failed delete is not thrown, and the wrapper below
            // then returns whatever Data the response holds.
            if (ExceptionFactory != null)
            {
                // A non-null exception from the factory is thrown before the response is returned.
                Exception? exception = ExceptionFactory("RemoveEvidenceTags", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Remove Tags from an Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="addEvidenceTagsRequest">Request to remove Tags on the Evidence (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse<AddEvidenceTagsRequest></returns>
        public async System.Threading.Tasks.Task<ApiResponse<AddEvidenceTagsRequest>> RemoveEvidenceTagsWithHttpInfoAsync(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest? addEvidenceTagsRequest = default, System.Threading.CancellationToken cancellationToken = default)
        {
            RequestOptions requestOptions = new RequestOptions();

            string[] localVarHttpContentTypes = new string[] { "application/json" };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            String localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId));

            requestOptions.Data = addEvidenceTagsRequest;

            if (!String.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            var localVarResponse = await this.AsynchronousClient.DeleteAsync<AddEvidenceTagsRequest>("/v1/agencies/{agencyId}/evidence/{evidenceId}/tags", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("RemoveEvidenceTags", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Remove Tags from an Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="addEvidenceTagsRequest">Request to remove Tags on the Evidence (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddEvidenceTagsRequest</returns>
        public async System.Threading.Tasks.Task<AddEvidenceTagsRequest> RemoveEvidenceTagsAsync(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest? addEvidenceTagsRequest = default, CancellationToken cancellationToken = default)
        {
            ApiResponse<AddEvidenceTagsRequest> localVarResponse = await this.RemoveEvidenceTagsWithHttpInfoAsync(agencyId, evidenceId, addEvidenceTagsRequest, cancellationToken).ConfigureAwait(false);
            // The async variant relies on RemoveEvidenceTagsWithHttpInfoAsync for the same header,
            // auth and exception handling as the synchronous call.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Un-archive  Evidence This endpoint is responsible for converting archived evidence into regular evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <returns>void</returns>
        public void UnarchiveEvidence(Guid agencyId, Guid evidenceId)
        {
            // The response is discarded, so failures surface only through an exception raised by
            // ExceptionFactory.
            UnarchiveEvidenceWithHttpInfo(agencyId, evidenceId);
        }

        /// <summary>
        /// Un-archive  Evidence This endpoint is responsible for converting archived evidence into regular evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <returns>ApiResponse of void</returns>
        public ApiResponse<object> UnarchiveEvidenceWithHttpInfo(Guid agencyId, Guid evidenceId)
        {
            RequestOptions requestOptions = new RequestOptions();

            // This call sends no body, so an empty list is offered and the Content-Type header is
            // skipped when the selection returns null.
            string[] localVarHttpContentTypes = Array.Empty<string>();
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String[] localVarHttpHeaderAccepts = Array.Empty<String>();
            String localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter

            // authentication (AgencyAuthorization) default
            if (!String.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Same rule as the other calls: a configured token becomes a Bearer header only if
                // no Authorization header exists yet.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // Un-archiving is sent as a POST to the archive path with no body, which is why no
            // Content-Type is offered above and no Data is set.
            var localVarResponse = this.Client.Post<Object>("/v1/agencies/{agencyId}/evidence/{evidenceId}/archive", requestOptions, this.Configuration);
            // Without an ExceptionFactory a failed un-archive is silent, because the void wrapper
            // ignores the returned response.
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("UnarchiveEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Un-archive  Evidence This endpoint is responsible for converting archived evidence into regular evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse<object></returns>
        public async System.Threading.Tasks.Task<ApiResponse<object>> UnarchiveEvidenceWithHttpInfoAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default)
        {
            RequestOptions requestOptions = new RequestOptions();

            string[] localVarHttpContentTypes = Array.Empty<string>();
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String[] localVarHttpHeaderAccepts = Array.Empty<String>();
            String localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId));

            if (!String.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            var localVarResponse = await this.AsynchronousClient.PostAsync<Object>("/v1/agencies/{agencyId}/evidence/{evidenceId}/archive", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("UnarchiveEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Un-archive  Evidence This endpoint is responsible for converting archived evidence into regular evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task UnarchiveEvidenceAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default)
        {
            // Only completion or an exception reaches the caller; ConfigureAwait(false) avoids
            // resuming on the caller's synchronization context.
            await this.UnarchiveEvidenceWithHttpInfoAsync(agencyId, evidenceId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Update an Evidence Location This endpoint is responsible for updating the location of an existing evidence. Endpoint does not support archived evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="updateEvidenceLocationRequest">Update evidence location request Request object to update the evidence content WKT, latitude, longitude. To delete evidence location, location value can be set to empty/null. (optional)</param>
        /// <returns>UpdateEvidenceLocationRequest</returns>
        public UpdateEvidenceLocationRequest UpdateEvidenceLocation(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest? updateEvidenceLocationRequest = default)
        {
            ApiResponse<UpdateEvidenceLocationRequest> localVarResponse = UpdateEvidenceLocationWithHttpInfo(agencyId, evidenceId, updateEvidenceLocationRequest);
            // Hands back the deserialized body typed as the request model, so the service is
            // expected to echo the location it stored.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update an Evidence Location This endpoint is responsible for updating the location of an existing evidence. Endpoint does not support archived evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="updateEvidenceLocationRequest">Update evidence location request Request object to update the evidence content WKT, latitude, longitude. To delete evidence location, location value can be set to empty/null. (optional)</param>
        /// <returns>ApiResponse of UpdateEvidenceLocationRequest</returns>
        public ApiResponse<UpdateEvidenceLocationRequest> UpdateEvidenceLocationWithHttpInfo(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest? updateEvidenceLocationRequest = default)
        {
            RequestOptions requestOptions = new RequestOptions();

            string[] localVarHttpContentTypes = new string[] { "application/json" };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(localVarHttpContentTypes);
            if (localVarHttpContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            String localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter

            // body parameter
            requestOptions.Data = updateEvidenceLocationRequest;

            // authentication (AgencyAuthorization) default
            if (!String.IsNullOrEmpty(Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Same rule as the other calls: a configured token becomes a Bearer header only if
                // no Authorization header exists yet.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // Location changes go out as a PATCH; a request whose location is empty or null asks
            // the service to clear the location, and archived evidence is not accepted by this
            // endpoint.
            var localVarResponse = this.Client.Patch<UpdateEvidenceLocationRequest>("/v1/agencies/{agencyId}/evidence/{evidenceId}/location", requestOptions, this.Configuration);
            // Without an ExceptionFactory a failed update is not thrown, and the wrapper returns
            // the response Data, which may be null.
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("UpdateEvidenceLocation", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }
    }
}
