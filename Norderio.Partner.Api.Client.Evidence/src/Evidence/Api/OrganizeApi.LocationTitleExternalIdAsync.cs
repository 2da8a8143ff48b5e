using System;
using System.Net;
using System.Net.Http;
using System.Net.Mime;
using Norderio.Partner.Api.Client.Evidence.Client;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IOrganizeApi
    {
        /// <summary>
        /// Demote evidence and update existing metadata.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="updateEvidenceLocationRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of UpdateEvidenceLocationRequest</returns>
        public async System.Threading.Tasks.Task<UpdateEvidenceLocationRequest> UpdateEvidenceLocationAsync(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest updateEvidenceLocationRequest = default(UpdateEvidenceLocationRequest), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, so a caller that blocks on the task does not deadlock waiting for that
            // context.
            Norderio.Partner.Api.Client.Shared.ApiResponse<UpdateEvidenceLocationRequest> localVarResponse = await UpdateEvidenceLocationWithHttpInfoAsync(agencyId, evidenceId, updateEvidenceLocationRequest, cancellationToken).ConfigureAwait(false);
            // Only the deserialized body is returned; status code and headers are dropped, so
            // callers needing them should use the WithHttpInfo variant.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Demote evidence and update existing metadata.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="updateEvidenceLocationRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Norderio.Partner.Api.Client.Shared.ApiResponse (UpdateEvidenceLocationRequest)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<UpdateEvidenceLocationRequest>> UpdateEvidenceLocationWithHttpInfoAsync(Guid agencyId, Guid evidenceId, UpdateEvidenceLocationRequest updateEvidenceLocationRequest = default(UpdateEvidenceLocationRequest), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // A fresh RequestOptions per call keeps headers and path values from leaking between
            // requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };

            string[] _accepts = new string[] {
                "application/json"
            };

            // Content-Type is added only when a type is selected from the list; a null result
            // leaves the header off.
            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            // Accept is likewise added only when a value is selected.
            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId));
            // The body may be null because the parameter defaults to null; it is attached as-is
            // with no check.
            localVarRequestOptions.Data = updateEvidenceLocationRequest;
            // A caller-supplied Authorization header wins; the bearer token is added only when a
            // token is configured and no Authorization header is already present, so the header is
            // never added twice.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }


            // The {agencyId} and {evidenceId} placeholders are filled from PathParameters, so the
            // keys added above must match these names exactly.
            var localVarResponse = await this.AsynchronousClient.PatchAsync<UpdateEvidenceLocationRequest>("/api/v1/agencies/{agencyId}/evidence/{evidenceId}/location", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // A non-null exception from ExceptionFactory is thrown; when the factory is unset or
            // returns null, the response is returned to the caller whatever its status code.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("UpdateEvidenceLocation", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Update evidence title (License Plate number, etc).
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="updateEvidenceTitleRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task UpdateEvidenceTitleAsync(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = default(UpdateEvidenceTitleRequest), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // The response is discarded; a failure surfaces only as an exception from the
            // WithHttpInfo call.
            await UpdateEvidenceTitleWithHttpInfoAsync(agencyId, evidenceId, updateEvidenceTitleRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Update evidence title (License Plate number, etc).
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="updateEvidenceTitleRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Norderio.Partner.Api.Client.Shared.ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> UpdateEvidenceTitleWithHttpInfoAsync(string agencyId, string evidenceId, UpdateEvidenceTitleRequest updateEvidenceTitleRequest = default(UpdateEvidenceTitleRequest), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // verify the required parameter 'agencyId' is set
            if (agencyId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'agencyId' when calling OrganizeApi->UpdateEvidenceTitle");
            // verify the required parameter 'evidenceId' is set
            if (evidenceId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'evidenceId' when calling OrganizeApi->UpdateEvidenceTitle");

            // Unlike the Guid overloads, the ids here are strings, so null is checked above and
            // reported as a 400 ApiException before any request is built.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };

            // No Accept types are listed because the response is read only as object.
            string[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            // With an empty list, any Accept header depends on what SelectHeaderAccept returns for
            // no input.
            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId));
            // The title request may be null; it is sent without validation.
            localVarRequestOptions.Data = updateEvidenceTitleRequest;
            // The same bearer rule applies: a configured token is used unless an Authorization
            // header is already set.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }


            // The response is typed as object because no specific body type is expected from the
            // title endpoint.
            var localVarResponse = await this.AsynchronousClient.PatchAsync<object>("/api/v1/agencies/{agencyId}/evidence/{evidenceId}/title", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Without a factory, or when it returns null, error statuses are not raised here and
            // reach the caller in the returned response.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("UpdateEvidenceTitle", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Update external ID (case ID) and/or external blob ID (transaction ID).
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest</returns>
        public async System.Threading.Tasks.Task<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest = default(V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // Delegates to the WithHttpInfo variant and awaits without capturing the
            // synchronization context.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest, cancellationToken).ConfigureAwait(false);
            // Only Data is returned; it may be null if the response carries no body.
            return localVarResponse.Data;
        }
    }
}
