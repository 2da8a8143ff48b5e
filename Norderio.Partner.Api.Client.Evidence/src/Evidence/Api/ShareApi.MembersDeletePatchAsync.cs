using System;
using System.Net.Mime;
using Norderio.Partner.Api.Client.Shared;

#nullable enable

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IShareApi
    {
        /// <summary>
        /// Remove access to an evidence item for a single external email address. Delete email from allowlist, if present. Revoke existing share links for that address, if present. If no email remains in Check permissions - partner not granted access, return 204
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency ID defined by Norderio.</param>
        /// <param name="evidenceId">Unique ID defined by Norderio for the associated evidence item.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="ApiResponse{V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response}"/></returns>
        public async System.Threading.Tasks.Task<ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // A fresh options object is built for every call, so headers and parameters never leak
            // from one request to the next.
            Shared.RequestOptions requestOptions = new Shared.RequestOptions();

            // Requests are sent as JSON:API media type and nothing else. Each list holds one
            // entry, so there is no choice to make between types.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
                            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            // When no content type is selected the result is null, and then no Content-Type header
            // is set at all.
            var contentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            // When no accept type is selected the result is null, and then the Accept header is
            // left out.
            var accept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            // The ids are Guids here, so they can never be null and need no check.
            // ParameterToString turns each one into the text for the route.
            requestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body is attached as given, and no null check runs on it first.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest;

            // authentication (BearerAuth) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The header is added only when a token is configured and no Authorization header
                // is already present. With a null or empty token, the request still goes out but
                // carries no bearer credentials.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Removing an agency member sends DELETE with a request body. The route placeholders
            // are filled from PathParameters, which must be keyed "agencyId" and "evidenceId"
            // exactly as written in the template.
            var localVarResponse = await this.AsynchronousClient.DeleteAsync<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/accessList/members", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // ExceptionFactory decides which responses become exceptions. When it is null, an
            // error response comes back as a normal return value, so callers must check the status
            // themselves.
            if (ExceptionFactory != null)
            {
                // The operation name given here identifies which call failed. It must match the
                // name the factory expects for this operation.
                Exception? exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDelete", localVarResponse);
                // The factory may return null for a response it accepts. In that case the response
                // flows through unchanged.
                if (exception != null) throw exception;
            }

            // The full response is returned, including status and headers, and the body may be
            // absent.
            return localVarResponse;
        }

        /// <summary>
        /// Remove access to an evidence item for a single external email address. Delete email from allowlist, if present. Revoke existing share links for that address, if present. If no email remains in Check permissions - partner not granted access, return 204
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="ApiResponse{V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response}"/></returns>
        public async System.Threading.Tasks.Task<ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteWithHttpInfoAsync(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'agencyId' is set
            if (agencyId == null)
                throw new Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete");
            // verify the required parameter 'evidenceId' is set
            if (evidenceId == null)
                throw new Shared.ApiException(400, "Missing required parameter 'evidenceId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete");

            // A fresh options object is built per call, so headers from an earlier request are
            // never reused.
            Shared.RequestOptions requestOptions = new Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var contentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var accept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            // Only null is rejected above. An empty string passes the check and is placed into the
            // route as is.
            requestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body is attached as given, and no null check runs on it first, unlike the grant
            // call below.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest;

            // authentication (BearerAuth) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The ":external" suffix is part of the literal route. Dropping it would send the
            // request to the plain members route that the Guid-based removal calls.
            var localVarResponse = await this.AsynchronousClient.DeleteAsync<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/accessList/members:external", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // The operation name passed here must match the one the factory uses for the
                // external removal.
                Exception? exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDelete", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned, including status and headers, and the body may be
            // absent.
            return localVarResponse;
        }

        /// <summary>
        /// Remove access to an evidence item for a single external email address. Delete email from allowlist, if present. Revoke existing share links for that address, if present. If no email remains in Check permissions - partner not granted access, return 204
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="Task of Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response"/></returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteAsync(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Parameter checks and authentication all happen in the WithHttpInfo call. This
            // wrapper adds no validation of its own.
            Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequest, cancellationToken).ConfigureAwait(false);
            // Only the deserialized body is returned, and the status code and headers are dropped.
            // A caller that needs to tell a 204 apart from a 200 should call the WithHttpInfo
            // variant instead.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Grant access to an evidence item for a single external email address. Action is idempotent. Return updated collection over relationships.shareAcl approved user collection.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="ApiResponse{V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response}"/></returns>
        public async System.Threading.Tasks.Task<ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchWithHttpInfoAsync(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'agencyId' is set
            if (agencyId == null)
                throw new Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatch");
            // verify the required parameter 'evidenceId' is set
            if (evidenceId == null)
                throw new Shared.ApiException(400, "Missing required parameter 'evidenceId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatch");
            // verify the required parameter 'v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest' is set
            if (v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest == null)
                throw new Shared.ApiException(400, "Missing required parameter 'v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatch");

            // A fresh options object is built per call, so headers from an earlier request are
            // never reused.
            Shared.RequestOptions requestOptions = new Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var contentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var accept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            requestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body reaches this line only after the null check above, which throws
            // ApiException with 400 before any request is built.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;

            // authentication (BearerAuth) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Granting uses PATCH on the same ":external" path that the external removal sends
            // DELETE to. Only the HTTP verb tells the two operations apart, so changing the method
            // here turns a grant into a revoke.
            var localVarResponse = await this.AsynchronousClient.PatchAsync<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/accessList/members:external", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // The operation name passed here must match the one the factory uses for the
                // external grant.
                Exception? exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned, so the caller can read the updated access list
            // together with the status code.
            return localVarResponse;
        }

        /// <summary>
        /// Grant access to an evidence item for a single external email address. Action is idempotent. Return updated collection over relationships.shareAcl approved user collection.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="Task of Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response"/></returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchAsync(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Parameter checks and authentication all happen in the WithHttpInfo call. This
            // wrapper adds no validation of its own.
            Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, cancellationToken).ConfigureAwait(false);
            // Only the body is returned, so status and headers are lost. A caller that needs them
            // should call the WithHttpInfo variant.
            return localVarResponse.Data;

        }
    }
}
