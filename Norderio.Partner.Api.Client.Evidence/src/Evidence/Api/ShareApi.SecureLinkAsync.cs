/*
 * Fetches a temporary secure download URL for one evidence item within an agency, using an
 * authenticated GET request and returning the typed response. The request options are built first:
 * headers, the two route identifiers and an optional bearer token. The request is then sent
 * through the shared asynchronous client with the configuration and cancellation token. If an
 * exception factory is configured, it can turn the response into a thrown error before the
 * response is returned.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Threading;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IShareApiAsync
    {
        /// <summary>
        /// Get a secure download URL Retrieve a temporary, secure download URL for an evidence item.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Exceptions.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetAsync(System.Guid agencyId, System.Guid evidenceId, System.Threading.CancellationToken cancellationToken = default)
        {

            // A new options object is created on each call, so headers and path values from one
            // request never carry into another.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The list is empty because this GET sends no body; Content-Type is added only when
            // the selector returns a value.
            string[] contentTypes = new string[] {
            };
            string[] accepts = new string[] {
                "application/json"
            };

            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(accepts);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            // These values fill the {agencyId} and {evidenceId} placeholders in the route template
            // passed to GetAsync.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId));


            // The bearer header is added only when a non-empty token is configured and no
            // Authorization header is already present.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);

            // make the HTTP request
            var response = await this.AsynchronousClient.GetAsync<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/secure-link", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // With no factory set, the response is returned whatever its status; a factory that
            // returns null also lets it through.
            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet", response);
                if (exception != null) throw exception;
            }

            return response;
        }

    }
}
