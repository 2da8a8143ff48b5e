using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi
    {
        /// <summary>
        /// Updates the owner of a piece of evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the Evidence.com agency.</param>
        /// <param name="evidenceId">The ID of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest">Specifies the new users to whom the owner should be changed.</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest> V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest? v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest = null)
        {
            // A fresh options object is built on every call, so headers, path values and body
            // never carry over from one request to the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The body is sent as a JSON:API document, so only this media type is offered for
            // Content-Type.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // Content-Type is added only when the selection yields a value; a null result leaves
            // the header off.
            if (localVarContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            // The service answers in JSON:API form, and the response is deserialized from that
            // media type.
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // These keys must match the placeholders in the route template passed to Patch below,
            // or the braces stay unreplaced in the URL.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The request body is optional; a null value is passed through as the body unchanged.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest;

            // authentication (bearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is attached only when the configuration holds a non-empty one and no
                // Authorization header is already set. The ContainsKey check keeps a header that
                // is already present from being overwritten or added twice. With no token, the
                // request goes out unauthenticated and the service decides how to answer.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.
                Patch<V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatchRequest>("/v1/agencies/{agencyId}/evidence/{evidenceId}/owner", requestOptions, this.Configuration);

            // With no exception hook configured, nothing here inspects the status code. An error
            // response is then returned to the caller like any other.
            if (ExceptionFactory != null)
            {
                // The hook receives the operation name and the full response. It may return null
                // to let the response through, or an exception that is thrown here.
                Exception? _exception2 = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdOwnerPatch", response);
                if (_exception2 != null) throw _exception2;
            }

            return response;
        }

        /// <summary>
        /// Updates Managed Metadata for one or more pieces of evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the Evidence.com agency.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest"> (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response V1AgenciesAgencyIdEvidenceManagedMetadataPatch(Guid agencyId, V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest? v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest = null)
        {
            // This delegates to the WithHttpInfo variant, so header setup, authentication and the
            // exception hook behave the same on both paths.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response> localVarResponse = this.V1AgenciesAgencyIdEvidenceManagedMetadataPatchWithHttpInfo(agencyId, v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest);
            // Only the body is returned; status and headers are discarded.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Updates Managed Metadata for one or more pieces of evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the Evidence.com agency.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest"> (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response> V1AgenciesAgencyIdEvidenceManagedMetadataPatchWithHttpInfo(Guid agencyId, V1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest? v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest = null)
        {
            // A new options object is created per call, so nothing is shared between concurrent
            // requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // This is the only path parameter; the evidence items to update are identified inside
            // the request body, not in the URL.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = v1AgenciesAgencyIdEvidenceManagedMetadataPatchRequest;

            // authentication (bearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is added only if it is non-empty and no Authorization header was
                // already set, so an existing header takes precedence.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.
                Patch<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response>("/v1/agencies/{agencyId}/evidence/managed-metadata", requestOptions, this.Configuration);

            // If no hook is set, error statuses are returned, not thrown.
            if (ExceptionFactory != null)
            {
                // A null result from the hook means the response is accepted as is.
                Exception? _exception2 = ExceptionFactory("V1AgenciesAgencyIdEvidenceManagedMetadataPatch", response);
                if (_exception2 != null) throw _exception2;
            }

            return response;
        }

        /// <summary>
        /// Gets a list of tags for the specified agency. Tags are returned sorted alphabetically by the tag&#x27;s name.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the Evidence.com agency.</param>
        /// <param name="filter">Limits results to those that match the specified value.  Supports sorting by name, either ascending (A-Z) or descending (Z-A).  (optional)</param>
        /// <param name="limit">The maximum number of records that will be returned per page.  The limit defaults to 200. The maximum possible value is 200. A limit greater than 200 will result in a 400 response. (optional)</param>
        /// <param name="offset">For paginated responses, starts returning records at this offset. (optional)</param>
        /// <returns>V1AgenciesAgencyIdTagsGet200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdTagsGet200Response V1AgenciesAgencyIdTagsGet(Guid agencyId, string? filter = null, int? limit = null, int? offset = null)
        {
            // This delegates to the WithHttpInfo variant, so the query-parameter rules below apply
            // here too.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdTagsGet200Response> localVarResponse = this.V1AgenciesAgencyIdTagsGetWithHttpInfo(agencyId, filter, limit, offset);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Gets a list of tags for the specified agency. Tags are returned sorted alphabetically by the tag&#x27;s name.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the Evidence.com agency.</param>
        /// <param name="filter">Limits results to those that match the specified value.  Supports sorting by name, either ascending (A-Z) or descending (Z-A).  (optional)</param>
        /// <param name="limit">The maximum number of records that will be returned per page.  The limit defaults to 200. The maximum possible value is 200. A limit greater than 200 will result in a 400 response. (optional)</param>
        /// <param name="offset">For paginated responses, starts returning records at this offset. (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdTagsGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdTagsGet200Response> V1AgenciesAgencyIdTagsGetWithHttpInfo(Guid agencyId, string? filter = null, int? limit = null, int? offset = null)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // A GET carries no body, so no content types are offered. The Content-Type header is
            // added below only if the selection still yields a value.
            string[] _contentTypes = new string[0];

            string localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // Each query parameter is sent only when it is non-null, so omitted values fall back
            // to server defaults. For limit, the documented default is 200.
            if (filter != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "filter", filter));
            }

            // Values above 200 are sent unchecked; the documented result for them is a 400
            // response.
            if (limit != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }

            // Offset and limit together select a page. For example, offset 400 with limit 200 asks
            // for records 401 to 600, which is the third page.
            if (offset != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            // authentication (bearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // An Authorization header that is already present is left untouched; otherwise the
                // configured non-empty token is used.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.
                Get<V1AgenciesAgencyIdTagsGet200Response>("/v1/agencies/{agencyId}/tags", requestOptions, this.Configuration);

            // Without a hook, a failed tag query comes back as a normal response, not an
            // exception.
            if (ExceptionFactory != null)
            {
                Exception? _exception2 = ExceptionFactory("V1AgenciesAgencyIdTagsGet", response);
                if (_exception2 != null) throw _exception2;
            }

            return response;
        }

        /// <summary>
        /// Gets a list of tags for the specified agency. Tags are returned sorted alphabetically by the tag&#x27;s name.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the Evidence.com agency.</param>
        /// <param name="filter">Limits results to those that match the specified value.  Supports sorting by name, either ascending (A-Z) or descending (Z-A).  (optional)</param>
        /// <param name="limit">The maximum number of records that will be returned per page.  The limit defaults to 200. The maximum possible value is 200. A limit greater than 200 will result in a 400 response. (optional)</param>
        /// <param name="offset">For paginated responses, starts returning records at this offset. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdTagsGet200Response></returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdTagsGet200Response>> V1AgenciesAgencyIdTagsGetWithHttpInfoAsync(Guid agencyId, string? filter = null, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];

            string localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            if (filter != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "filter", filter));
            }

            if (limit != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }

            if (offset != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }


            var response = await this.AsynchronousClient.GetAsync<V1AgenciesAgencyIdTagsGet200Response>("/v1/agencies/{agencyId}/tags", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception? _exception2 = ExceptionFactory("V1AgenciesAgencyIdTagsGet", response);
                if (_exception2 != null) throw _exception2;
            }

            return response;
        }

        /// <summary>
        /// Gets a list of tags for the specified agency. Tags are returned sorted alphabetically by the tag&#x27;s name.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the Evidence.com agency.</param>
        /// <param name="filter">Limits results to those that match the specified value.  Supports sorting by name, either ascending (A-Z) or descending (Z-A).  (optional)</param>
        /// <param name="limit">The maximum number of records that will be returned per page.  The limit defaults to 200. The maximum possible value is 200. A limit greater than 200 will result in a 400 response. (optional)</param>
        /// <param name="offset">For paginated responses, starts returning records at this offset. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdTagsGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdTagsGet200Response> V1AgenciesAgencyIdTagsGetAsync(Guid agencyId, string? filter = null, int? limit = null, int? offset = null, CancellationToken cancellationToken = default)
        {

            // Cancellation is passed through to the request itself; the await does not resume on
            // the captured context.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V1AgenciesAgencyIdTagsGet200Response> localVarResponse = await V1AgenciesAgencyIdTagsGetWithHttpInfoAsync(agencyId, filter, limit, offset, cancellationToken).ConfigureAwait(false);

            // The tag list is returned without the paging headers or status.
            return localVarResponse.Data;
        }
    }
}
