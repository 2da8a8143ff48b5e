/*
 * Sends requests that delete category relationships and patch the evidence group for one evidence
 * item within an agency, using the JSON:API media type. Each WithHttpInfoAsync method does the
 * same steps: it builds a fresh RequestOptions with headers, the agencyId and evidenceId path
 * values and the optional body. It adds a bearer Authorization header from
 * Configuration.AccessToken when one is set, sends the call through AsynchronousClient, and lets
 * ExceptionFactory turn the response into an exception. The shorter wrappers await their
 * WithHttpInfoAsync counterpart and return only the Data of the ApiResponse. All methods share the
 * instance's Configuration, AsynchronousClient and ExceptionFactory.
 */
using System;
using System.Text.Json;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi
    {
        /// <summary>
        /// Convenience form of the delete call: it drops the status code and headers and returns
        /// only the deserialized body, so any error handling happens in the WithHttpInfoAsync
        /// method it awaits.
        /// </summary>
        public async System.Threading.Tasks.Task<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteAsync(System.Guid agencyId, System.Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest? v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Shared.ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> localVarResponse = await V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteWithHttpInfoAsync(agencyId, evidenceId, v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// API delete playlists, videos or categories at the same time.
        /// </summary>
        /// <exception cref="Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency Id</param>
        /// <param name="evidenceId">Evidence Id</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest">The request body containing objects to create, update, or delete. See [request body examples](#request-body-examples). (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest)</returns>
        public async System.Threading.Tasks.Task<Shared.ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest? v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // A new options object per call keeps headers, path values and body from one request
            // out of the next.
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            // Both the body and the expected reply use the JSON:API media type, so the categories
            // payload is sent and read in that format.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The null check means a Content-Type header is added only when the helper picks a
            // value from the list.
            if (localVarContentType != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);
            }

            var localVarAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);
            }

            // The keys must match the {agencyId} and {evidenceId} placeholders in the path string
            // passed to DeleteAsync. ParameterToString supplies the text that is substituted
            // there.
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId));
            localVarRequestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId));
            // The body parameter is optional, so Data may be null and the request then carries no
            // payload object.
            localVarRequestOptions.Data = v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest;

            // A bearer header is built only from a non-empty token. For example, with AccessToken
            // "xyz" the header value is "Bearer xyz". The ContainsKey check keeps an Authorization
            // header already present in the options from being replaced.
            if (!System.String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.DeleteAsync<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>("/v2/agencies/{agencyId}/evidence/{evidenceId}/relationships/categories", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // ExceptionFactory is optional. When it is null, this method raises nothing itself and
            // returns the response as the client produced it.
            if (ExceptionFactory != null)
            {
                // The method name is passed so the factory can tell which operation produced the
                // response. A null result means the response is accepted.
                Exception? exception = ExceptionFactory(nameof(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesDeleteWithHttpInfoAsync), localVarResponse);
                if (exception != null) throw exception;
            }

            // The full ApiResponse is returned so callers can inspect the status and headers as
            // well as Data.
            return localVarResponse;
        }

        /// <summary>
        /// API to link or unlink categories with multiple evidence.
        /// </summary>
        /// <exception cref="Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency Id</param>
        /// <param name="evidenceId">Evidence Id</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest</returns>
        public async System.Threading.Tasks.Task<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostAsync(System.Guid agencyId, System.Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest? v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Convenience form of the link/unlink call: it awaits the WithHttpInfoAsync variant
            // with the same arguments and returns only its Data.
            Shared.ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest> localVarResponse = await V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostWithHttpInfoAsync(agencyId, evidenceId, v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Returns Update Evidence
        /// </summary>
        /// <exception cref="Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency Id</param>
        /// <param name="evidenceId">Evidence Id</param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Object)</returns>
        public async System.Threading.Tasks.Task<Shared.ApiResponse<Object>> V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest? v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The PATCH response is read as a plain Object, so callers of this method get an
            // untyped body rather than a model type.
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            // No accepted reply type is listed. Whether an Accept header is sent therefore depends
            // on what SelectHeaderAccept returns for an empty list, and it is added only when that
            // result is non-null.
            string[] _accepts = new string[] {
            };

            var localVarContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);
            }

            var localVarAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);
            }

            // These values fill the {agencyId} and {evidenceId} placeholders of the evidence-group
            // path used in PatchAsync.
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId));
            localVarRequestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId));
            // The optional patch body becomes the request payload. When it is null, no payload
            // object is attached.
            localVarRequestOptions.Data = v2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchRequest;

            // Same token rule as the delete call: an empty or null AccessToken sends no
            // Authorization header.
            if (!System.String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PatchAsync<Object>("/v2/agencies/{agencyId}/evidence/{evidenceId}/evidence-group", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // If no factory is set, the response from PatchAsync is passed back unchanged whatever
            // its status.
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory(nameof(V2AgenciesAgencyIdEvidenceEvidenceIdEvidenceGroupPatchWithHttpInfoAsync), localVarResponse);
                if (exception != null) throw exception;
            }

            // Callers get the status, headers and untyped body together in one ApiResponse.
            return localVarResponse;
        }
    }
}
