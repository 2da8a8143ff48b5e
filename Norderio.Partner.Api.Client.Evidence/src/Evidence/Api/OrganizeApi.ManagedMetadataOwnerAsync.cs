using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api;

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi, IOrganizeApiSync, IApiAccessor, IOrganizeApiAsync
    {
        /// <summary>
        /// Create or replace an evidence item&#39;s managed metadata as an agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s ID</param>
        /// <param name="evidenceId">The evidence item&#39;s ID</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response</returns>
        public async System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) continues without returning to the caller's synchronization
            // context, which avoids deadlocks when a UI or legacy ASP.NET caller blocks on the
            // task.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest, cancellationToken).ConfigureAwait(false);
            // Only the deserialised body is returned. Status code and headers are dropped, so
            // callers that need them must use the WithHttpInfo variant.
            return localVarResponse.Data;
        }


        /// <summary>
        /// Update an evidence item&#39;s external id as an agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s ID</param>
        /// <param name="evidenceId">The evidence item&#39;s ID</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest</returns>
        public async System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest, CancellationToken cancellationToken = default)
        {
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest, cancellationToken).ConfigureAwait(false);
            // Returns only the body. Use the WithHttpInfo variant to see the status and headers.
            return localVarResponse.Data;
        }


        /// <summary>
        /// Update Evidence metadata info
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s ID</param>
        /// <param name="v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response</returns>
        public async System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response> V1AgenciesAgencyIdEvidenceManagedMetadataPatchAsync(Guid agencyId, V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest, CancellationToken cancellationToken = default)
        {
            ApiResponse<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceManagedMetadataPatchWithHttpInfoAsync(agencyId, v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest, cancellationToken).ConfigureAwait(false);
            // Returns only the body. Use the WithHttpInfo variant to see the status and headers.
            return localVarResponse.Data;
        }


        /// <summary>
        /// Create or replace an evidence item&#39;s managed metadata as an agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s ID</param>
        /// <param name="evidenceId">The evidence item&#39;s ID</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest, CancellationToken cancellationToken = default)
        {
            // A fresh options object per call keeps headers and parameters from leaking between
            // requests made on the same instance.
            RequestOptions localVarRequestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json",
            };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            // The header is set only if a type was selected, so a null result sends the request
            // without a Content-Type header.
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json",
            };
            string localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(_accepts);
            // As with Content-Type, a null selection means no Accept header is sent.
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // These keys fill the {agencyId} and {evidenceId} placeholders in the route template.
            // A key that differs from the placeholder name would leave the placeholder in the URL
            // unfilled.
            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The request model is assigned as is and serialised as JSON when the request is sent.
            // A null model reaches the client unchanged, since nothing here checks it.
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest;

            // The bearer header is added only when a token is configured and no Authorization
            // header is already present. An earlier header therefore wins over the configured
            // token, and an empty or null token sends the request with no credentials at all.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/managed_metadata", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The exception is built only after the request has completed, so the server may
            // already have stored the new metadata when this throws. With no factory set, error
            // responses come back as ordinary return values and the caller must check the status
            // itself.
            if (this.ExceptionFactory != null)
            {
                // The factory receives this operation name as its first argument. Keep it
                // identical to the method name, because a factory that switches on the name would
                // stop matching if it drifted.
                Exception? exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }


        /// <summary>
        /// Update an evidence item&#39;s external id as an agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s ID</param>
        /// <param name="evidenceId">The evidence item&#39;s ID</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest>> V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest, CancellationToken cancellationToken = default)
        {
            RequestOptions localVarRequestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json",
            };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json",
            };
            string localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest;

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PatchAsync<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest>("/v1/agencies/{agencyId}/evidence/{evidenceId}/owner", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (this.ExceptionFactory != null)
            {
                Exception? exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }


        /// <summary>
        /// Update Evidence metadata info
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s ID</param>
        /// <param name="v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response>> V1AgenciesAgencyIdEvidenceManagedMetadataPatchWithHttpInfoAsync(Guid agencyId, V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest, CancellationToken cancellationToken = default)
        {
            RequestOptions localVarRequestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json",
            };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json",
            };
            string localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Only the agency goes in the path. The items to update are named inside the request
            // body, so one call can change metadata on many items.
            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest;

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PatchAsync<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response>("/v1/agencies/{agencyId}/evidence/managed_metadata", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (this.ExceptionFactory != null)
            {
                Exception? exception = this.ExceptionFactory("V1AgenciesAgencyIdEvidenceManagedMetadataPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

    }
