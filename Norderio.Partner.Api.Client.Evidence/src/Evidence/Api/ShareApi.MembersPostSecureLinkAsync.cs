/*
 * Sends two asynchronous requests to the evidence share endpoints. One POSTs a members request to
 * an evidence item's access list, and the other GETs a secure link for the same evidence item.
 * Both build a fresh RequestOptions carrying JSON:API content and accept headers, the agency and
 * evidence GUIDs as path parameters, and a bearer Authorization header when the configuration
 * holds an access token. They pass it to AsynchronousClient together with Configuration, then let
 * an optional ExceptionFactory turn the response into a thrown exception before returning the
 * ApiResponse wrapper. Both depend on Configuration, AsynchronousClient and ExceptionFactory being
 * set on the shared class instance.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IShareApiAsync
    {
        /// <summary>
        /// Create external access
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#x27;s universally unique identifier</param>
        /// <param name="evidenceId">The evidence&#x27;s universally unique identifier</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // The body is the only reference-type argument, since the two GUIDs are value types
            // and cannot be null. A null body fails fast with an ApiException carrying 400 before
            // any options are built, so no HTTP call is made.
            if (v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPost");

            // Options are created per call, so headers, path values and body from one request
            // never carry over to another call on the same instance.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            // The header is added only when SelectHeaderContentType returns a non-null choice from
            // _contentTypes; a null result leaves Content-Type unset.
            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // ParameterToString turns each Guid into the text that fills the {agency_id} and
            // {evidence_id} placeholders in the path template passed to PostAsync.
            localVarRequestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidence_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // Only Content-Type and Accept have been added at this point, so the ContainsKey check
            // cannot find an Authorization header yet. A non-empty token such as "abc" therefore
            // always yields "Bearer abc", while a null or empty token sends no Authorization
            // header.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            // The request object is handed to the client as Data to be sent as the POST body under
            // the Content-Type chosen above.
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agency_id}/evidence/{evidence_id}/access_list/members", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // ExceptionFactory is an optional hook that receives the operation name and the
            // response. When it is unset or returns null, the response goes back to the caller
            // unchanged.
            if (this.ExceptionFactory != null)
            {
                Exception _exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Create a secure link for a video
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#x27;s universally unique identifier</param>
        /// <param name="evidenceId">The evidence&#x27;s universally unique identifier</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // This GET sends no body, yet it builds options the same way as the POST, including
            // the Content-Type selection.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidence_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // Follows the same token rule as the POST: a non-empty AccessToken adds a bearer
            // header, and an empty one adds none.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response>("/v1/agencies/{agency_id}/evidence/{evidence_id}/secure_link", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The operation name passed here differs from the POST's, so a single factory can tell
            // the two operations apart.
            if (this.ExceptionFactory != null)
            {
                Exception _exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            // The wrapper is returned as is, and the caller reads the typed secure-link result
            // from it.
            return localVarResponse;
        }

    }
}
