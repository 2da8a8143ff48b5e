using System;
using System.Linq;
using System.Net.Mime;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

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

    }
}
