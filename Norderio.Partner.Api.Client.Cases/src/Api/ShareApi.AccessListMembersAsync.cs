using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Cases.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using Formatting = Newtonsoft.Json.Formatting;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi
    {
        #region Asynchronous Operations
        /// <summary>
        /// Remove multiple Members from a Case&#x27;s Share Links
        /// </summary>
        /// <remarks>
        /// This endpoint removes multiple Case Members from a Case Share Link.   **Required OAuth Token Permissions:** &#x60;cases:update&#x60;
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Id.</param>
        /// <param name="caseId">The Case Id.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>A Task containing the api response</returns>
        public async Task<V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersDeleteAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default(CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdAccessListMembersDeleteWithHttpInfoAsync(agencyId, caseId, cancellationToken).ConfigureAwait(false);
            // Data is returned without checking the status. When no ExceptionFactory throws, a
            // failed call can yield null or default data here.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Remove multiple Members from a Case&#x27;s Share Links
        /// </summary>
        /// <remarks>
        /// This endpoint removes multiple Case Members from a Case Share Link.   **Required OAuth Token Permissions:** &#x60;cases:update&#x60;
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Id.</param>
        /// <param name="caseId">The Case Id.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>A Task containing ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response)</returns>
        public async Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListMembersDeleteWithHttpInfoAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default(CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/json"
            };

            // SelectHeaderContentType may return null for an empty list, and the guard below then
            // omits the header rather than adding a null value.
            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null) requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (accept != null) requestOptions.HeaderParameters.Add("Accept", accept);

            // The Guids are turned into strings for the {agencyId} and {caseId} placeholders in
            // the path template. Keys must match those placeholder names exactly.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter


            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // A caller-supplied Authorization header wins: the configured token is added only
                // when none is present, so an explicit header is never overwritten or duplicated.
                if (!requestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    // The token is sent exactly as configured after "Bearer ", with no trimming or
                    // encoding. A null or empty token skips the header entirely, and the request
                    // goes out unauthenticated.
                    requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }


            // DELETE sends no body, so this request names only the agency and case; the service
            // decides which members go. An empty content-type list leaves no Content-Type header
            // on this call.
            var localVarResponse = await this.AsynchronousClient.DeleteAsync<V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list/members", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // With no ExceptionFactory set, a failed response is returned to the caller as-is, so
            // callers must check the status themselves. With a factory, a non-null result is
            // thrown and a null result lets the response through.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell the calls apart; renaming
                // it changes how errors are reported.
                Exception _exception = this.ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Modify Members of Case&#x27;s Share Link
        /// </summary>
        /// <remarks>
        /// This endpoint updates the membership role of a user with access to the Case.   **Required OAuth Token Permissions:** &#x60;cases:update&#x60;
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Id.</param>
        /// <param name="caseId">The Case Id.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>A Task containing the api response</returns>
        public async Task<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only Data is returned, so the status code and headers are lost. Callers who need
            // them must call the WithHttpInfo variant.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Modify Members of Case&#x27;s Share Link
        /// </summary>
        /// <remarks>
        /// This endpoint updates the membership role of a user with access to the Case.   **Required OAuth Token Permissions:** &#x60;cases:update&#x60;
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Id.</param>
        /// <param name="caseId">The Case Id.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>A Task containing ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response)</returns>
        public async Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest?), CancellationToken cancellationToken = default(CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // PATCH carries a JSON body, unlike DELETE, so a Content-Type is declared here.
            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/json"
            };

            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null) requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (accept != null) requestOptions.HeaderParameters.Add("Accept", accept);

            // Path keys must match the placeholders in the PATCH route below; a mismatch leaves
            // the placeholder unreplaced.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // The body may be null because the parameter is optional; what goes on the wire then
            // depends on how the client serializes a null Data.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest;


            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Same rule as for DELETE: an Authorization header already in the options is kept,
                // and the configured token fills in only when it is absent.
                if (!requestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PatchAsync<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list/members", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // As with DELETE, error handling depends wholly on ExceptionFactory. Without it, a
            // non-success PATCH still returns a response whose Data may be unset.
            if (this.ExceptionFactory != null)
            {
                Exception _exception = this.ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatch", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Post Members to a Case&#x27;s Share Link
        /// </summary>
        /// <remarks>
        /// This endpoint posts multiple users as Members to a share link on a Case.   **Required OAuth Token Permissions:** &#x60;cases:update&#x60;
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Id.</param>
        /// <param name="caseId">The Case Id.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>A Task containing the api response</returns>
        public async Task<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest = default(V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Both POST and PATCH return the access-list GET response type, so callers receive the
            // case's access list after the change.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        #endregion Asynchronous Operations
    }
}
