using System;
using System.Net;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IShareApiAsync
    {
        /// <summary>
        /// Partner may list access grants on a Member.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Identifier.</param>
        /// <param name="caseId">The unique identifier of the resource being referenced.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // A fresh options object is built for every call so that headers, path values and body
            // from one request never carry into the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // Both the body and the expected reply use the JSON:API media type rather than plain
            // application/json.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            // The header is added only when a content type was selected, so a null result sends
            // the request with no Content-Type header.
            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // The keys must match the braces in the route template exactly. Each Guid is
            // substituted into "{agencyId}" and "{caseId}" by name.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // authentication (OAuth2) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header is attached only when a token is configured and no
                // Authorization header is present yet. With a null or empty token the request goes
                // out unauthenticated, and the server's rejection surfaces through
                // ExceptionFactory.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }
            // The body is optional. When it is null, the request is sent with no payload for the
            // server to judge.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest;

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list/members", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Error handling is delegated entirely to ExceptionFactory. If it is unset or returns
            // null, a failed response is handed back as if it succeeded, and its Data may be
            // default.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets the factory word its exception for this
                // specific endpoint. Keep it in step with the method name.
                Exception? exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListMembersPost", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Update the case access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest"></param>
        /// <returns>Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response V2AgenciesAgencyIdCasesCaseIdAccessListPatch(Guid agencyId, Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest = null)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdAccessListPatchWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update the case access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest"></param>
        /// <returns>ApiResponse of Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListPatchWithHttpInfo(Guid agencyId, Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest = null)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest;

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Patch<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list", localVarRequestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListPatch", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Lists access grants for a given Case. Incl. Include members with access to the case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Identifier.</param>
        /// <param name="caseId">The unique identifier of the resource being referenced.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListPatchAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdAccessListPatchWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest, cancellationToken).ConfigureAwait(false);

            return localVarResponse.Data;
        }

        /// <summary>
        /// Lists access grants for a given Case. Incl. Include members with access to the case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Identifier.</param>
        /// <param name="caseId">The unique identifier of the resource being referenced.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListPatchWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // This is built per call for the same reason as the POST variant, so no state is
            // shared between requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // These path values fill the "{agencyId}" and "{caseId}" placeholders of the PATCH
            // route, and their names must match the template.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // authentication (OAuth2) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer rule is the same as for the POST call: it is skipped when the token
                // is empty or an Authorization header already exists.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }
            // A null update body is still sent as a PATCH, and the server decides how to treat it.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdAccessListPatchRequest;

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PatchAsync<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // A non-success status throws only if ExceptionFactory produces an exception.
            // Otherwise the raw response is returned to the caller.
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// List the copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <returns>Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response</returns>
        public Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet(Guid agencyId, Guid caseId)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGetWithHttpInfo(agencyId, caseId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// List the copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <returns>ApiResponse of Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGetWithHttpInfo(Guid agencyId, Guid caseId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/copies", localVarRequestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Lists copies of a given Case Agencies may list copies of Cases in their Origin Agency. Partner may list copies of Cases in their Partner Agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The Agency Identifier.</param>
        /// <param name="caseId">The unique identifier of the resource being referenced.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGetAsync(System.Guid agencyId, System.Guid caseId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The sync-context reasoning here matches the other async wrappers, and this GET call
            // sends no request body.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGetWithHttpInfoAsync(agencyId, caseId, cancellationToken).ConfigureAwait(false);

            return localVarResponse.Data;
        }

        /// <summary>
        /// List the copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse of Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGetWithHttpInfoAsync(Guid agencyId, Guid caseId, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/copies", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }
    }
}
