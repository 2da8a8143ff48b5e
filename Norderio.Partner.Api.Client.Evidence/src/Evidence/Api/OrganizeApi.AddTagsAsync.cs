using System;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi, IOrganizeApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IOrganizeApiAsync
    {
        /// <summary>
        /// Add tags to a piece of evidence
        /// Tags must already exist before you can add them to Evidence. Paginate through [List all tags](#/Organize/listTags) results to retrieve existing tags. [Create tags](#/Organize/addAgencyTags) as necessary. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="addEvidenceTagsRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddEvidenceTagsRequest</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.AddEvidenceTagsRequest> AddEvidenceTagsAsync(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.AddEvidenceTagsRequest? addEvidenceTagsRequest = default(Norderio.Partner.Api.Client.Evidence.Model.AddEvidenceTagsRequest?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the deserialized body is returned; status code and headers are dropped, so
            // callers that need them use AddEvidenceTagsWithHttpInfoAsync instead.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.AddEvidenceTagsRequest> localVarResponse = await AddEvidenceTagsWithHttpInfoAsync(agencyId, evidenceId, addEvidenceTagsRequest, cancellationToken).ConfigureAwait(false);
            // The response is typed as AddEvidenceTagsRequest, the same model that was sent, so
            // the server's reply is read back into the request shape.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Add tags to a piece of evidence
        /// Tags must already exist before you can add them to Evidence. Paginate through [List all tags](#/Organize/listTags) results to retrieve existing tags. [Create tags](#/Organize/addAgencyTags) as necessary. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="addEvidenceTagsRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (AddEvidenceTagsRequest)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.AddEvidenceTagsRequest>> AddEvidenceTagsWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.AddEvidenceTagsRequest? addEvidenceTagsRequest = default(Norderio.Partner.Api.Client.Evidence.Model.AddEvidenceTagsRequest?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // A fresh RequestOptions per call keeps headers and path parameters from leaking
            // between requests that share this client.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // A null result from SelectHeaderContentType means no Content-Type header is set.
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Guids are turned into their string form for substitution into the {agencyId} and
            // {evidenceId} placeholders of the route; both placeholder names must match the path
            // template exactly.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId, null)); // path parameter
            // A null request is allowed by the signature and is passed through as the body as-is;
            // this method does no validation of the tags it carries.
            localVarRequestOptions.Data = addEvidenceTagsRequest;

            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken) &&
                !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The Authorization header is added only when a token is configured and no
                // caller-supplied Authorization header is already present, so an explicit header
                // in the request options always wins over Configuration.AccessToken.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Evidence.Model.AddEvidenceTagsRequest>("/v2/agencies/{agencyId}/evidence/{evidenceId}/tags", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The check runs after the call returns, so an exception from the factory replaces the
            // normal return value rather than preventing the request.
            if (ExceptionFactory != null)
            {
                // The factory sees every response, successful or not, and decides whether it is an
                // error; returning null means the response is handed back unchanged, so when no
                // factory is set, failures are not raised here.
                Exception exception = ExceptionFactory("AddEvidenceTags", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Create tags for an agency
        /// 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest"></param>
        /// <returns>ApiResponse of Object(void)</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse< object > V2AgenciesAgencyIdEvidenceTagsAsyncPostWithHttpInfo(System.Guid agencyId, Norderio.Partner.Api.Client.Evidence.Model.V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest? v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest?))
        {
            // Synchronous variant of the tag creation call; it blocks on this.Client and takes no
            // cancellation token.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // No Accept types are listed because this endpoint returns no typed body; whatever
            // SelectHeaderAccept yields for an empty list decides whether an Accept header is
            // sent, and a null result skips it.
            string[] _accepts = new string[] {
            };

            // to determine the Accept header
            string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // The key "agencyId" must match the {agencyId} placeholder in
            // "/v2/agencies/{agencyId}/evidence/tags/async".
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            // The request model is sent as the JSON body; a null value is forwarded unchanged.
            localVarRequestOptions.Data = v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest;

            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken) &&
                !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // An empty or null AccessToken sends no Authorization header at all rather than a
                // bare "Bearer " value; an existing Authorization header is never overwritten.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<object>("/v2/agencies/{agencyId}/evidence/tags/async", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                // The operation name passed to the factory must match the one used by the async
                // variant so a single factory can treat both calls alike.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdEvidenceTagsAsyncPost", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Create tags for an agency
        /// 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V2AgenciesAgencyIdEvidenceTagsAsyncPostWithHttpInfoAsync(System.Guid agencyId, Norderio.Partner.Api.Client.Evidence.Model.V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest? v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Async variant of the tag creation call; it posts the same path and body as the
            // synchronous one.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // Empty Accept list, as in the synchronous variant; the response is read as object and
            // carries no model.
            string[] _accepts = new string[] {
            };

            // to determine the Accept header
            string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId, null)); // path parameter
            localVarRequestOptions.Data = v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest;

            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken) &&
                !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Same token rule as the synchronous variant: a header already set on the request
                // options takes precedence, and an empty token adds nothing.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<object>("/v2/agencies/{agencyId}/evidence/tags/async", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // The factory is consulted only after the request completes; cancellation through
                // cancellationToken surfaces from PostAsync before this point.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdEvidenceTagsAsyncPost", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

    }
}
