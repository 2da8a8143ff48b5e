/*
 * Sends two asynchronous POST calls to the evidence API. One posts a category-relationship body
 * for an agency and evidence record and returns the typed response. The other posts an external-id
 * request for an agency; its wrapper discards the response. Each call builds a fresh
 * RequestOptions with headers, path parameters and body. It adds a bearer token from
 * Configuration, sends the request through AsynchronousClient, and then lets ExceptionFactory
 * decide whether the response becomes a thrown exception.
 */
using System;
using System.Dynamic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// using the default asynchronous client
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi, IOrganizeApiSync, IApiAccessor, IOrganizeApiAsync
    {
        /// <summary>
        /// The response is deserialized into the same type as the request body. The returned
        /// ApiResponse wraps that body with the call's response details.
        /// </summary>
        public async Task<ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            RequestOptions requestOptions = new RequestOptions();
            string[] contentTypes = new string[1] { "application/json" };
            string[] accepts = new string[1] { "application/json" };
            string contentType = ClientUtils.SelectHeaderContentType(contentTypes);
            if (contentType != null)
            {
                requestOptions.HeaderParameters.Add("Content-Type", contentType);
            }
            string accept = ClientUtils.SelectHeaderAccept(accepts);
            if (accept != null)
            {
                requestOptions.HeaderParameters.Add("Accept", accept);
            }
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId));
            requestOptions.Data = v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest;
            // A null or empty token sends the request with no Authorization header. An existing
            // Authorization entry is never overwritten.
            if (!string.IsNullOrEmpty(Configuration.AccessToken))
            {
                if (!requestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
                }
            }
            // ConfigureAwait(false) keeps the continuation off any captured synchronization
            // context.
            ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> apiResponse = await AsynchronousClient.PostAsync<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>("/v2/agencies/{agencyId}/evidence/{evidenceId}/relationships/categories", requestOptions, Configuration, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            // Without an ExceptionFactory, every response is returned to the caller whatever its
            // status. With one, a null result means the response is accepted.
            if (ExceptionFactory != null)
            {
                // The operation name lets a shared factory tell this call apart from others when
                // it builds the exception.
                Exception ex = ExceptionFactory("PostV2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategories", apiResponse);
                if (ex != null)
                {
                    throw ex;
                }
            }
            return apiResponse;
        }

        /// <summary>
        /// Any exception from the factory still propagates through this await, even though the
        /// response itself is dropped.
        /// </summary>
        public async Task V2AgenciesAgencyIdEvidenceExternalIdAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            await V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfoAsync(agencyId, v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        public async Task<ApiResponse<object>> V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            RequestOptions requestOptions = new RequestOptions();
            string[] contentTypes = new string[1] { "application/json" };
            // With an empty list, the Accept header is added only if the helper still returns a
            // non-null value.
            string[] accepts = System.Array.Empty<string>();
            string contentType = ClientUtils.SelectHeaderContentType(contentTypes);
            if (contentType != null)
            {
                requestOptions.HeaderParameters.Add("Content-Type", contentType);
            }
            string accept = ClientUtils.SelectHeaderAccept(accepts);
            if (accept != null)
            {
                requestOptions.HeaderParameters.Add("Accept", accept);
            }
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId));
            requestOptions.Data = v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest;
            if (!string.IsNullOrEmpty(Configuration.AccessToken))
            {
                if (!requestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
                }
            }
            // The result is typed as object because this endpoint's response body is not mapped to
            // a model.
            ApiResponse<object> apiResponse = await AsynchronousClient.PostAsync<object>("/v2/agencies/{agencyId}/evidence/external-id-async", requestOptions, Configuration, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            if (ExceptionFactory != null)
            {
                Exception ex = ExceptionFactory("PostV2AgenciesAgencyIdEvidenceExternalIdAsync", apiResponse);
                if (ex != null)
                {
                    throw ex;
                }
            }
            return apiResponse;
        }

    }
}
