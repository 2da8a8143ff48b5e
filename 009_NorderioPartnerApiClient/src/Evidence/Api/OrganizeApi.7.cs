using System;
using System.Net;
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
        #region Synchronous Operations
        /// <summary>
        /// Manage categories On Evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest">Post relationship categories for an evidence</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<ApiResponse<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>> V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostWithHttpInfoAsync(Guid agencyId, Guid evidenceId, V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest = default(V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest), CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {

            // Each call builds a fresh RequestOptions, so headers and parameters from one request
            // never carry over to the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpHeaderAccepts = new string[] {
            };
            // The Accept list is empty, so this call decides whether an Accept header is sent at
            // all. The check below adds the header only when the result is non-empty.
            string v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpContentTypes);

            // Content-Type is added only when the selection returns a value. With
            // "application/json" as the sole candidate, the body is sent as JSON.
            if (v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpContentType);

            if (!String.IsNullOrEmpty(v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpHeaderAccept))
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // path parameters
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The request model is handed over as the body without a null check. With the default
            // argument, Data is null and the body sent depends on how the client serialises null.
            requestOptions.Data = v2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is added only when the caller has not already set an Authorization
                // header and the configured token is non-empty. A header placed in requestOptions
                // beforehand therefore takes precedence, and with no token the request goes out
                // without credentials.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = await this.AsynchronousClient.PostAsync<V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest>("/v2/agencies/{agencyId}/evidence/{evidenceId}/relationships/categories", requestOptions, cancellationToken);

            // Failure handling is delegated to ExceptionFactory, which receives the operation name
            // and the response. When the factory is null, or returns null for this response, the
            // response is returned to the caller as is, so callers must not assume a returned
            // response means success.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here identifies the call to ExceptionFactory. Keep it
                // matching the operation if the method is renamed, since the factory may use it in
                // messages or to tell calls apart.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPost", response);
                if (exception != null) throw exception;
            }

            // This method is typed to return the request model, so whatever the server sends back
            // is deserialised into that shape.
            return response;
        }

        /// <summary>
        /// Async-Create External Evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest">Create External Evidence (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceExternalIdAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest))
        {
             // This wrapper discards the ApiResponse. Errors reach the caller only as exceptions
             // thrown by ExceptionFactory inside the WithHttpInfo call.
             V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfo(agencyId, v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest);
        }

        /// <summary>
        /// Async-Create External Evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest">Create External Evidence (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest))
        {

            // This is the blocking counterpart of the async method below. It builds the same
            // headers and path but sends through Client.Post with Configuration rather than
            // AsynchronousClient, and it cannot be cancelled.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            string v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentTypes);

            if (v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType);

            // Here the Accept header is added whenever the selected value is not null, so an empty
            // string would still be sent as a header.
            if (v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The request model is the whole body. agencyId travels only in the path, and no
            // evidence identifier is part of this route.
            requestOptions.Data = v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The value takes the form "Bearer " followed by the token, sent on this request
                // only. The configuration is never modified.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.Post<object>("/v2/agencies/{agencyId}/evidence/external", requestOptions, Configuration);

            // As in the other operations, a null ExceptionFactory means a failed response is
            // returned rather than thrown.
            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceExternalIdAsyncPost", response);
                if (exception != null) throw exception;
            }

            // The response is typed as object because this operation declares no body shape for
            // the reply.
            return response;
        }

        /// <summary>
        /// Async-Create External Evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest">Create External Evidence (optional)</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<ApiResponse<object>> V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest), CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {

            // This is the asynchronous form of the external-evidence call. The cancellation token
            // is passed through to PostAsync.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            string v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentTypes);

            if (v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType);

            // The async variant uses IsNullOrEmpty, so an empty Accept value is left out.
            if (!String.IsNullOrEmpty(v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept))
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = await this.AsynchronousClient.PostAsync<object>("/v2/agencies/{agencyId}/evidence/external", requestOptions, cancellationToken);

            if (this.ExceptionFactory != null)
            {
                // The name must match the one used by the synchronous variant so that
                // ExceptionFactory treats both alike.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceExternalIdAsyncPost", response);
                if (exception != null) throw exception;
            }

            return response;
        }

        /// <summary>
        /// Async-Create Managed Evidence Metadata 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest">Create Managed Evidence Metadata (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest))
        {
             // The ApiResponse is discarded. Only exceptions from ExceptionFactory signal a
             // failure.
             V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfo(agencyId, v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest);
        }

        /// <summary>
        /// Async-Create Managed Evidence Metadata 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest">Create Managed Evidence Metadata (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest))
        {

            // This is the blocking form of the managed-metadata call, sent to
            // "/v2/agencies/{agencyId}/evidence/managed-metadata" through Client.Post.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            string v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentTypes);

            if (v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType);

            // An Accept header is added whenever the value is not null, including an empty string.
            if (v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.Post<object>("/v2/agencies/{agencyId}/evidence/managed-metadata", requestOptions, Configuration);

            if (this.ExceptionFactory != null)
            {
                // The operation name here is shared with the async variant so both are mapped to
                // exceptions in the same way.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPost", response);
                if (exception != null) throw exception;
            }

            return response;
        }

        /// <summary>
        /// Async-Create Managed Evidence Metadata 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest">Create Managed Evidence Metadata (optional)</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest), CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
             // ConfigureAwait(false) avoids resuming on the caller's synchronization context,
             // which helps prevent deadlocks when a caller blocks on this task.
             await V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfoAsync(agencyId, v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Async-Create Managed Evidence Metadata 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest">Create Managed Evidence Metadata (optional)</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<ApiResponse<object>> V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest), CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {

            // The async managed-metadata call has the same steps as the blocking one, apart from
            // the client used and the cancellation token.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            string v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentTypes);

            if (v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType);

            // An empty Accept value is skipped here.
            if (!String.IsNullOrEmpty(v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept))
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = await this.AsynchronousClient.PostAsync<object>("/v2/agencies/{agencyId}/evidence/managed-metadata", requestOptions, cancellationToken);

            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPost", response);
                if (exception != null) throw exception;
            }

            return response;
        }

        /// <summary>
        /// Async-Set relationship categories for an evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest">Async-Set relationship categories for an evidence (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest))
        {
             // The ApiResponse from the call is dropped. Failures surface only through exceptions.
             V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfo(agencyId, v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest);
        }

        /// <summary>
        /// Async-Set relationship categories for an evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest">Async-Set relationship categories for an evidence (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest))
        {

            // This call sets categories for evidence at agency level. The evidence is identified
            // only inside the request body, unlike the per-evidence route that takes evidenceId in
            // the path.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            string v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentTypes);

            if (v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType);

            // An Accept header is added whenever the value is not null.
            if (v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // With the default argument, Data is null and no evidence is named anywhere in the
            // request.
            requestOptions.Data = v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.Post<object>("/v2/agencies/{agencyId}/evidence/relationships/categories", requestOptions, Configuration);

            if (this.ExceptionFactory != null)
            {
                // The same name is used by the async variant below.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPost", response);
                if (exception != null) throw exception;
            }

            return response;
        }

        /// <summary>
        /// Async-Set relationship categories for an evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest">Async-Set relationship categories for an evidence (optional)</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<ApiResponse<object>> V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest), CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {

            // This is the async variant of the agency-level category call. Cancellation is passed
            // through to PostAsync.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            string v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentTypes);

            if (v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType);

            // An empty Accept value is skipped here.
            if (!String.IsNullOrEmpty(v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept))
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = await this.AsynchronousClient.PostAsync<object>("/v2/agencies/{agencyId}/evidence/relationships/categories", requestOptions, cancellationToken);

            if (this.ExceptionFactory != null)
            {
                // This name must stay in step with the synchronous variant.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPost", response);
                if (exception != null) throw exception;
            }

            return response;
        }

        /// <summary>
        /// Async-Create Evidence Tags 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest">Async-Create Evidence Tags (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceTagsAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest))
        {
             // The ApiResponse is discarded. Errors reach the caller only as exceptions from
             // ExceptionFactory.
             V2AgenciesAgencyIdEvidenceTagsAsyncPostWithHttpInfo(agencyId, v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest);
        }
        #endregion Synchronous Operations
    }
}
