using System;
using System.Linq;
using System.Net.Mime;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Client;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Evidence.Utils;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IShareApi
    {
        /// <summary>
        /// Get Share Access.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response?> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGetAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context, which
            // helps prevent deadlocks when callers block on the task.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> result = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGetWithHttpInfoAsync(agencyId, evidenceId, cancellationToken).ConfigureAwait(false);
            // Data is null when the response has no body or the body could not be read into the
            // model. The return type is nullable for that reason.
            return result.Data;
        }

        /// <summary>
        /// Get Share Access.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default)
        {
            // A new options object per call keeps headers and path values from one request out of
            // the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();


            // The GET sends no body, so no content type is offered.
            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string? localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The Content-Type header is added only when one is selected.
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            // Only JSON responses are requested, matching the model the response is read into.
            string[] _accepts = new string[] {
                "application/json"
            };

            string? localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Keys must match the {agencyId} and {evidenceId} placeholders in the path template
            // exactly, or they will not be substituted.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            // A duplicate key makes Add throw, so each placeholder is added exactly once.
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId));

            // authentication (OAuth2Auth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header is added only when a token is configured and no Authorization
                // header is already present. An empty or null AccessToken sends the request with
                // no credentials rather than "Bearer " with nothing after it.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var response = await this.AsynchronousClient.GetAsync<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Without an ExceptionFactory, error responses are returned to the caller as an
            // ordinary ApiResponse. Callers must then check the status themselves.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell which endpoint produced the
                // response. Keep it in step with the method name if either changes.
                Exception? exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet", response);
                // A null result from the factory means the response is accepted and returned
                // unchanged.
                if (exception != null) throw exception;
            }

            return response;
        }

        /// <summary>
        /// Remove access from users.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response?> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest, CancellationToken cancellationToken = default)
        {
            // The delete call reuses the access-list response model for its result.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> result = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest, cancellationToken).ConfigureAwait(false);
            // Only the payload is returned. Status code and headers are dropped, so use the
            // WithHttpInfo variant when those are needed.
            return result.Data;
        }

        /// <summary>
        /// Remove access from users.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest, CancellationToken cancellationToken = default)
        {
            // A new options object per call, as in the read call.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();


            // The delete call declares a JSON content type, unlike the read call.
            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string? localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            string? localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Keys must match the placeholders in the members path template.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId));

            // authentication (OAuth2Auth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Same token rule as the read call. The ContainsKey check keeps Add from throwing
                // on a duplicate key if an Authorization header was already placed in the options.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var response = await this.AsynchronousClient.DeleteAsync<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // As with the read call, errors only become exceptions when a factory is configured.
            if (this.ExceptionFactory != null)
            {
                // The operation name identifies this call to the factory.
                Exception? exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDelete", response);
                if (exception != null) throw exception;
            }

            return response;
        }

    }
}
