/*
 * Sends an HTTP PATCH with a JSON body to
 * /v1/agencies/{agencyId}/evidence/{evidenceId}/access/list/members and returns the access-list
 * response that comes back. The short method awaits the WithHttpInfo variant and returns only its
 * Data. The WithHttpInfo variant builds a RequestOptions object step by step (headers, path
 * parameters, body and an optional bearer token), then passes it with the shared Configuration to
 * AsynchronousClient.PatchAsync. After that call, an ExceptionFactory set on the instance may turn
 * the response into a thrown exception. Both methods pass the same cancellation token down and use
 * ConfigureAwait(false).
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, IApiAccessor, IShareApiAsync
    {
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response?> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatchAsync(System.Guid agencyId, System.Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) keeps the continuation off any captured synchronization
            // context. Any exception from the WithHttpInfo variant, including one built by the
            // ExceptionFactory, propagates out of this method, because nothing here catches it.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response?> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatchWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, cancellationToken).ConfigureAwait(false);
            // Only the deserialized body is returned, so status code and headers are dropped. The
            // result can be null, since the response type is nullable.
            return localVarResponse.Data;

        }

        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response?>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatchWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'agencyId' is set
            if (agencyId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatch");
            // verify the required parameter 'evidenceId' is set
            if (evidenceId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'evidenceId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatch");

            // A new RequestOptions is created on each call, so the headers, parameters and body
            // set below belong to this request only.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string[] _accepts = new string[] {
                "application/json"
            };

            // The content type is chosen from the single JSON entry above.
            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The header is added only when a value was selected; a null selection sends the
            // request without a Content-Type header.
            if (localVarContentType != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);
            }

            // The Accept value is selected from the JSON list in the same way.
            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // A null selection leaves the Accept header out of the request.
            if (localVarAccept != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);
            }

            // This key must match the {agencyId} placeholder in the path template passed to
            // PatchAsync; the Guid is converted to a string here.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // This key must match the {evidenceId} placeholder in the same path template.
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body may be null, since the parameter defaults to null, and it is stored
            // unconverted on Data.
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;


            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token gets the "Bearer " prefix, including the space. No header is added
                // when the token is null or empty, or when an Authorization header is already
                // present.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var localVarResponse = await this.AsynchronousClient.PatchAsync<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response?>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access/list/members", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // ExceptionFactory is optional; when it is null, the response is returned without any
            // further check in this method.
            if (this.ExceptionFactory != null)
            {
                // The factory receives the operation name along with the full response.
                Exception? exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatch", localVarResponse);
                // A null result from the factory means the response is returned to the caller.
                if (exception != null) throw exception;
            }

            // The full ApiResponse is returned, so callers of this variant can read more than the
            // Data that the short method keeps.
            return localVarResponse;
        }
    }
}
