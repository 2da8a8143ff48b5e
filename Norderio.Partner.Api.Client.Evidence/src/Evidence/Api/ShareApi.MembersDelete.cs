using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, IApiAccessor, IShareApiAsync
    {
        /// <summary>
        /// Delete Members 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency ID (Pass HQ ID for the representing agency)</param>
        /// <param name="evidenceId">The Evidence ID for which access will be modified.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest">The request containing members to remove and optional x-success-codes (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest))
        {
            // Each call builds its own RequestOptions, so headers and path values never carry over
            // from one request to the next.
            RequestOptions requestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            // Content-Type is set only when the selector returns a value, so a null result leaves
            // the header to the underlying client.
            string _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            // The service answers in the JSON:API media type. It must stay in this list for the
            // response to be requested in the format the model deserializes.
            string _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            // The keys must match the placeholders in the route template exactly, or the braces
            // stay unfilled in the URL.
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body is optional. A null request is stored as given, and the DELETE still
            // carries the JSON content type set above.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest;

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header goes on only when a token is configured and no Authorization
                // header is already present. A null or empty token sends the request without
                // credentials, and a header already set on the options is kept as it is.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var response = this.Client.Delete<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members", requestOptions, this.Configuration);
            // With no ExceptionFactory set, the response is returned whatever its status code, so
            // callers of the WithHttpInfo form must check the status themselves.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell calls apart. If it returns
                // null, the response counts as acceptable and is returned.
                Exception _exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDelete", response);
                if (_exception != null)
                    throw _exception;
            }

            // The full ApiResponse is returned so callers can read status and headers as well as
            // the updated access list.
            return response;
        }

        /// <summary>
        /// Delete Members 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency ID (Pass HQ ID for the representing agency)</param>
        /// <param name="evidenceId">The Evidence ID for which access will be modified.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest">The request containing members to remove and optional x-success-codes (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest?), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, so a caller that blocks on this task does not deadlock waiting for that
            // context.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest, cancellationToken).ConfigureAwait(false);
            // Only the body is returned. Status code and headers are dropped, and Data may be null
            // when the response carries no body that can be deserialized.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Delete Members 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency ID (Pass HQ ID for the representing agency)</param>
        /// <param name="evidenceId">The Evidence ID for which access will be modified.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest">The request containing members to remove and optional x-success-codes (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest?), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Each call builds its own RequestOptions, so headers and path values never carry over
            // from one request to the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            // Content-Type is set only when the selector returns a value, so a null result leaves
            // the header to the underlying client.
            string _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            // The service answers in the JSON:API media type. It must stay in this list for the
            // response to be requested in the format the model deserializes.
            string _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            // The keys must match the placeholders in the route template exactly, or the braces
            // stay unfilled in the URL.
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body is optional. A null request is stored as given, and the DELETE still
            // carries the JSON content type set above.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest;

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header goes on only when a token is configured and no Authorization
                // header is already present. A null or empty token sends the request without
                // credentials, and a header already set on the options is kept as it is.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var response = await this.AsynchronousClient.DeleteAsync<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // With no ExceptionFactory set, the response is returned whatever its status code, so
            // callers of the WithHttpInfo form must check the status themselves.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell calls apart. If it returns
                // null, the response counts as acceptable and is returned.
                Exception _exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDelete", response);
                if (_exception != null)
                    throw _exception;
            }

            // The full ApiResponse is returned so callers can read status and headers as well as
            // the updated access list.
            return response;
        }

        /// <summary>
        /// Delete [Deprecated314] Use v1/agencies/access-grants/agencies/{agencyId}/subagencies/{requestedAgencyId}/partners/{partnerId}/evidence/{evidenceId}/share in combination with the remove share action type. 
        /// </summary>
        /// <remarks>
        /// Remove external partners
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agencyId of the sharing agency.  This is either the subagency HQ ID for shared evidence or the agency HQ ID.</param>
        /// <param name="evidenceId">The GUID in 32 character \&quot;no dashes\&quot; format that uniquely identifies the evidence.  Note: The result of this endpoint will be rolled back if it does not complete within 24 hours. </param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest">The request containing members to remove and optional x-success-codes (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest))
        {
            // Errors raised by the WithHttpInfo call, including the null-id checks and any
            // exception from the factory, pass straight through to the caller.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest);
            // Only the body is returned. Status code and headers are dropped, and Data may be null
            // when the response carries no body that can be deserialized.
            return localVarResponse.Data;
        }

        /// <summary>
        /// [Deprecated314] Use v1/agencies/access-grants/agencies/{agencyId}/subagencies/{requestedAgencyId}/partners/{partnerId}/evidence/{evidenceId}/share in combination with the remove share action type. Delete external partners 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agencyId of the sharing agency.  This is either the subagency HQ ID for shared evidence or the agency HQ ID.</param>
        /// <param name="evidenceId">The GUID in 32 character \&quot;no dashes\&quot; format that uniquely identifies the evidence.  Note: The result of this endpoint will be rolled back if it does not complete within 24 hours. </param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest">The request containing members to remove and optional x-success-codes (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteWithHttpInfo(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest))
        {
            // verify the required parameter 'agencyId' is set
            if (agencyId == null)
                throw new ApiException(400, "Missing required parameter 'agencyId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete");
            // verify the required parameter 'evidenceId' is set
            if (evidenceId == null)
                throw new ApiException(400, "Missing required parameter 'evidenceId' when calling ShareApi->V1AgenciesAgencyIdEvent2");
            // Runs only after both ids pass the null checks above, so a missing id fails with a
            // local 400 ApiException before any header is built or any request is sent.
            RequestOptions requestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            // Content-Type is set only when the selector returns a value, so a null result leaves
            // the header to the underlying client.
            string _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            // The service answers in the JSON:API media type. It must stay in this list for the
            // response to be requested in the format the model deserializes.
            string _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            // These ids are strings and are not checked for format here, so any non-null value,
            // including an empty string, is placed in the path as given.
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body is optional. A null request is stored as given, and the DELETE still
            // carries the JSON content type set above.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest;

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header goes on only when a token is configured and no Authorization
                // header is already present. A null or empty token sends the request without
                // credentials, and a header already set on the options is kept as it is.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var response = this.Client.Delete<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members/external", requestOptions, this.Configuration);
            // With no ExceptionFactory set, the response is returned whatever its status code, so
            // callers of the WithHttpInfo form must check the status themselves.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell calls apart. If it returns
                // null, the response counts as acceptable and is returned.
                Exception _exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete", response);
                if (_exception != null)
                    throw _exception;
            }

            // The full ApiResponse is returned so callers can read status and headers as well as
            // the updated access list.
            return response;
        }

        /// <summary>
        /// [Deprecated314] Use v1/agencies/access-grants/agencies/{agencyId}/subagencies/{requestedAgencyId}/partners/{partnerId}/evidence/{evidenceId}/share in combination with the remove share action type. Delete external partners 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agencyId of the sharing agency.  This is either the subagency HQ ID for shared evidence or the agency HQ ID.</param>
        /// <param name="evidenceId">The GUID in 32 character \&quot;no dashes\&quot; format that uniquely identifies the evidence.  Note: The result of this endpoint will be rolled back if it does not complete within 24 hours. </param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest">The request containing members to remove and optional x-success-codes (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteAsync(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest?), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, so a caller that blocks on this task does not deadlock waiting for that
            // context.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest, cancellationToken).ConfigureAwait(false);
            // Only the body is returned. Status code and headers are dropped, and Data may be null
            // when the response carries no body that can be deserialized.
            return localVarResponse.Data;

        }

        /// <summary>
        /// [Deprecated314] Use v1/agencies/access-grants/agencies/{agencyId}/subagencies/{requestedAgencyId}/partners/{partnerId}/evidence/{evidenceId}/share in combination with the remove share action type. Delete external partners 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agencyId of the sharing agency.  This is either the subagency HQ ID for shared evidence or the agency HQ ID.</param>
        /// <param name="evidenceId">The GUID in 32 character \&quot;no dashes\&quot; format that uniquely identifies the evidence.  Note: The result of this endpoint will be rolled back if it does not complete within 24 hours. </param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest">The request containing members to remove and optional x-success-codes (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteWithHttpInfoAsync(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest?), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'agencyId' is set
            if (agencyId == null)
                throw new ApiException(400, "Missing required parameter 'agencyId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete");
            // verify the required parameter 'evidenceId' is set
            if (evidenceId == null)
                throw new ApiException(400, "Missing required parameter 'evidenceId' when calling ShareApi->V1AgenciesAgencyIdEvent2");
            // Runs only after both ids pass the null checks above, so a missing id fails with a
            // local 400 ApiException before any header is built or any request is sent.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            // Content-Type is set only when the selector returns a value, so a null result leaves
            // the header to the underlying client.
            string _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            // The service answers in the JSON:API media type. It must stay in this list for the
            // response to be requested in the format the model deserializes.
            string _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            // These ids are strings and are not checked for format here, so any non-null value,
            // including an empty string, is placed in the path as given.
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body is optional. A null request is stored as given, and the DELETE still
            // carries the JSON content type set above.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest;

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header goes on only when a token is configured and no Authorization
                // header is already present. A null or empty token sends the request without
                // credentials, and a header already set on the options is kept as it is.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var response = await this.AsynchronousClient.DeleteAsync<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members/external", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // With no ExceptionFactory set, the response is returned whatever its status code, so
            // callers of the WithHttpInfo form must check the status themselves.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell calls apart. If it returns
                // null, the response counts as acceptable and is returned.
                Exception _exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete", response);
                if (_exception != null)
                    throw _exception;
            }

            // The full ApiResponse is returned so callers can read status and headers as well as
            // the updated access list.
            return response;
        }

        /// <summary>
        /// [Deprecated314] Use v1/agencies/access-grants/agencies/{agencyId}/subagencies/{requestedAgencyId}/partners/{partnerId}/evidence/{evidenceId}/share in combination with the add or update share action type. Add/update external partners 
        /// </summary>
        /// <remarks>
        /// Add/update external partners to the access list and grant the configured access level.
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Norderio-assigned agencyId who is performing the action.  This is either the subagency HQ ID for shared evidence or the agency HQ ID.</param>
        /// <param name="evidenceId">The GUID in 32 character \&quot;no dashes\&quot; format that uniquely identifies the evidence.  Note: The result of this endpoint will be rolled back if it does not complete within 24 hours. </param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest">The request containing members and optional x-success-codes (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatch(string agencyId, string evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest))
        {
            // Errors raised by the WithHttpInfo call, including the null-id checks and any
            // exception from the factory, pass straight through to the caller.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest);
            // Only the body is returned. Status code and headers are dropped, and Data may be null
            // when the response carries no body that can be deserialized.
            return localVarResponse.Data;
        }
    }
}
