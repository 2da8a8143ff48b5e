/*
 * Sends a POST request that creates copies of a case under an agency and returns the server's
 * reply. The short method awaits the WithHttpInfo method and keeps only its Data, so both methods
 * go through the same request-building and error-checking code. The WithHttpInfo method fills a
 * fresh RequestOptions with JSON:API headers, the optional body, the two Guid path values and a
 * bearer token taken from Configuration, then passes it to AsynchronousClient.PostAsync. Once the
 * response arrives, ExceptionFactory, when one is set, decides whether to throw before the full
 * response is handed back.
 */
using System;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi
    {
        /// <summary>
        /// Create Case Copies
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency identifier</param>
        /// <param name="caseId">The case identifier</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        public async System.Threading.Tasks.Task<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostAsync(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Any exception raised by ExceptionFactory in the inner call passes through here
            // unchanged. When the call succeeds, everything except Data is dropped, so callers
            // that need the status code or headers must use the WithHttpInfo method.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Create Case Copies
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency identifier</param>
        /// <param name="caseId">The case identifier</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // Both lists hold only the JSON:API media type, so the request body and the expected
            // reply use the same format.
            string[] _contentTypes = new string[] { "application/vnd.api+json" };
            string[] _accepts = new string[] { "application/vnd.api+json" };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The header is added only when the selection returns a value, so a null result sends
            // no Content-Type header.
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // The body parameter defaults to null, and it is assigned as it is, so a call without
            // a request object sends no payload.
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest;

            // These keys match the {agencyId} and {caseId} placeholders in the route template
            // passed to PostAsync below.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // A null or empty AccessToken sends no Authorization header. A token "abc" would be
            // sent as "Bearer abc".
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/copies", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // When no ExceptionFactory is set, the response is returned whatever its status. The
            // operation name is passed so that the factory can tell which call produced the
            // response.
            if (this.ExceptionFactory != null)
            {
                Exception? exception = this.ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost", localVarResponse);
                if (exception != null) throw exception;
            }

            // The caller receives the whole response, including the status and headers as well as
            // the deserialized Data.
            return localVarResponse;
        }

    }
}
