using System;
using System.Net;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Norderio.Partner.Api.Client.Shared;

using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi, IOrganizeApiSync, IApiAccessor, IOrganizeApiAsync
    {
        /// <summary>
        /// Sends DELETE to the managed-metadata route with an optional body and returns the raw
        /// response, including status and headers, after letting ExceptionFactory reject it.
        /// </summary>
        public ApiResponse<object> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest = default)
        {

            // The body is sent as JSON:API, so the Content-Type must match that media type for the
            // service to parse it.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // A null result means no Content-Type header is added, which the check further down
            // handles.
            string? _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);

            RequestOptions requestOptions = new RequestOptions();

            // This list is empty, so whether an Accept header is sent depends on what
            // SelectHeaderAccept returns for no candidates; the null check below skips the header
            // when nothing is chosen.
            string[] _accepts = new string[] {
            };

            string? _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Adding to HeaderParameters with Add would fail on a duplicate key, so each header
            // name is added once per request.
            if (_accept != null)
            {
                requestOptions.HeaderParameters.Add("Accept", _accept);
            }


            // Skipped when no content type was selected, leaving the header off the request.
            if (_contentType != null)
            {
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);
            }

            // Guids are turned into strings here and substituted into the matching {agencyId} and
            // {evidenceId} placeholders of the route; the keys must match the placeholder names
            // exactly.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId));
            // The bearer header is added only when a token is configured and no Authorization
            // header is present yet; since requestOptions was created fresh in this method, the
            // second test only matters if a header with that name is added earlier in the method.
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }


            // The request body is optional; a null value is stored as-is and left to the client to
            // serialize or omit.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest;

            // make the HTTP request

            var response = this.Client.Delete<object>("/api/v1/agencies/{agencyId}/evidence/{evidenceId}/managed-metadata", requestOptions, this.Configuration);

            // The factory sees every response, including error statuses, and decides whether it
            // becomes an exception; when no factory is set, the response is returned whatever its
            // status.
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDelete", response);
                if (exception != null) throw exception;
            }

            // Returned even for failing status codes when no exception was produced.
            return response;
        }

        /// <summary>
        /// Disables point of view (POV) camera(s) of the evidence. (PFA only) 
        /// </summary>
        /// <remarks>
        /// Disables metadata fields written to evidence from the Norderio Performance service. (PFA only)<br/><br/>Required API key scopes<br/><ul><li>evidence-metadata:write</li></ul>
        /// </remarks>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public identifier for the agency</param>
        /// <param name="evidenceId">The public identifier for the evidence file</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest = default, CancellationToken cancellationToken = default)
        {

            // The response is awaited only so that exceptions from the transfer or from
            // ExceptionFactory reach the caller; the body itself is discarded.
            await V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest, cancellationToken).ConfigureAwait(false);

        }

        /// <summary>
        /// Disables point of view (POV) camera(s) of the evidence. (PFA only) 
        /// </summary>
        /// <remarks>
        /// Disables metadata fields written to evidence from the Norderio Performance service. (PFA only)<br/><br/>Required API key scopes<br/><ul><li>evidence-metadata:write</li></ul>
        /// </remarks>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public identifier for the agency</param>
        /// <param name="evidenceId">The public identifier for the evidence file</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest? v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest = default, CancellationToken cancellationToken = default)
        {

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string? _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);

            RequestOptions requestOptions = new RequestOptions();

            // Accept and Content-Type both use the JSON:API media type that the service speaks.
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            string? _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
            {
                requestOptions.HeaderParameters.Add("Accept", _accept);
            }


            if (_contentType != null)
            {
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);
            }

            // These keys must match the placeholder names in the DELETE route below.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId));
            // The bearer header is added only when a token is configured and no Authorization
            // header already exists; an empty or null token sends the request without one.
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }


            // The request body may be null because the parameter defaults to none.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDeleteRequest;

            // make the HTTP request

            var response = await this.AsynchronousClient.DeleteAsync<object>("/api/v1/agencies/{agencyId}/evidence/{evidenceId}/managed-metadata", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // When ExceptionFactory is null, failed responses are returned to the caller instead
            // of thrown, so callers must check the status themselves.
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataDelete", response);
                if (exception != null) throw exception;
            }

            // Returned even for failing status codes when no exception was produced.
            return response;
        }

        /// <summary>
        /// Enables point of view (POV) camera(s) of the evidence. (PFA only) 
        /// </summary>
        /// <remarks>
        /// Subject to agency configuration, writes the Norderio Performance service metadata onto the evidence. (PFA only)<br/><br/>Required API key scopes<br/><ul><li>evidence-metadata:write</li></ul>
        /// </remarks>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public identifier for the agency</param>
        /// <param name="evidenceId">The public identifier for the evidence file</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest"></param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response</returns>
        public V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest = default)
        {
            // Blocks on the full request; use the Async form to avoid holding the calling thread.
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest);
            // Data is returned without checking the status, so this relies on ExceptionFactory to
            // throw on failures; without one, a failed call can hand back a null or default body.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Enables point of view (POV) camera(s) of the evidence. (PFA only) 
        /// </summary>
        /// <remarks>
        /// Subject to agency configuration, writes the Norderio Performance service metadata onto the evidence. (PFA only)<br/><br/>Required API key scopes<br/><ul><li>evidence-metadata:write</li></ul>
        /// </remarks>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public identifier for the agency</param>
        /// <param name="evidenceId">The public identifier for the evidence file</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest"></param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse< V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response > V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest? v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest = default)
        {

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string? _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);

            RequestOptions requestOptions = new RequestOptions();

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            string? _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
            {
                requestOptions.HeaderParameters.Add("Accept", _accept);
            }


            if (_contentType != null)
            {
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);
            }

            // Path keys must match the {agencyId} and {evidenceId} placeholders in the POST route.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId));
            // An empty or null AccessToken skips this header entirely rather than sending a bare
            // "Bearer " value.
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }


            // A null request body is passed through unchanged.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPostRequest;

            // make the HTTP request

            var response = this.Client.Post<V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost200Response>("/api/v1/agencies/{agencyId}/evidence/{evidenceId}/managed-metadata", requestOptions, this.Configuration);

            // A null factory, or a factory returning null, lets the response through; only a
            // non-null exception is thrown.
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdManagedMetadataPost", response);
                if (exception != null) throw exception;
            }

            // Returned even for failing status codes when no exception was produced.
            return response;
        }

        /// <summary>
        /// Transfer ownership of an evidence file 
        /// </summary>
        /// <remarks>
        /// Transfers ownership of an evidence file from one user to another in the same agency.<br/><br/>Required API key scopes<br/><ul><li>evidence:update</li></ul>
        /// </remarks>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The public identifier for the agency</param>
        /// <param name="evidenceId">The public identifier for the evidence file</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest"></param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest</returns>
        public V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatch(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest? v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest = default)
        {
            ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest);
            // The body is returned without a status check; a failed call surfaces only if
            // ExceptionFactory throws.
            return localVarResponse.Data;
        }
    }
}
