using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi, IManageApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IManageApiAsync
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="configuration">An instance of Configuration</param>
        /// <returns></returns>
        public ManageApi(Norderio.Partner.Api.Client.Shared.IReadableConfiguration configuration)
        {
            // Checked first, so an instance never holds a null configuration. Every request later
            // reads the access token and base settings from it.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Configuration = configuration;
            // This constructor sets only Configuration and the error factory; it never assigns
            // Client or AsynchronousClient here.
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        /// <param name="exceptionFactory">The exception factory.</param>
        public ManageApi(Norderio.Partner.Api.Client.Shared.ISynchronousClient client, Norderio.Partner.Api.Client.Shared.IAsynchronousClient asyncClient, Norderio.Partner.Api.Client.Shared.IReadableConfiguration configuration, ExceptionFactory exceptionFactory)
        {
            if (client == null)
                throw new ArgumentNullException("client");

            if (asyncClient == null)
                throw new ArgumentNullException("asyncClient");

            if (configuration == null)
                throw new ArgumentNullException("configuration");

            // Unlike the other constructors, this one takes the caller's factory as given. It must
            // not be null, though the property can still be set to null later, and the request
            // methods allow for that.
            if (exceptionFactory == null)
                throw new ArgumentNullException("exceptionFactory");

            Client = client;
            AsynchronousClient = asyncClient;
            Configuration = configuration;
            // From here on, only this factory decides which responses become exceptions. A factory
            // that returns null for a response lets that response reach the caller unchanged.
            ExceptionFactory = exceptionFactory;
        }

        /// <summary>
        /// Hold the <see cref="System.Net.CookieContainer"/> used when API client send the request.
        /// </summary>
        public CookieContainer CookieContainer { get; } = new CookieContainer();

        /// <summary>
        /// Gets an instance of the IApiAccessor (public interface)
        /// </summary>
        /// <returns>An instance of the IApiAccessor</returns>
        public Norderio.Partner.Api.Client.Shared.IApiAccessor GetApiAccessor()
        {
            // The instance is its own accessor, so changes made through the returned object change
            // this client.
            return this;
        }

        /// <summary>
        /// Sets the base path of the API client.
        /// </summary>
        /// <param name="basePath">The base path</param>
        /// <value>Base path of the URL (e.g. http://localhost:3000)</value>
        [Obsolete("SetBasePath is deprecated. Please set the BasePath property in the Configuration object.")]
        public void SetBasePath(String basePath)
        {
            // do nothing
        }

        /// <summary>
        /// Pins evidence to a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="caseId">The case ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest"></param>
        /// <returns>void</returns>
        public void V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePost(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest? v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest = default(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest?))
        {
            // The response wrapper is dropped. Failures still surface because the WithHttpInfo
            // call throws before returning.
            V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePostWithHttpInfo(agencyId, caseId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest);
        }

        /// <summary>
        /// Pins evidence to a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="caseId">The case ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest"></param>
        /// <returns>ApiResponse of Object(void)</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<object?> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePostWithHttpInfo(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest? v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest = default(V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest?))
        {
            // Each call builds a new options object, so headers and path values never carry over
            // from one request to the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // This endpoint takes the JSON:API media type, while the retention and case-creation
            // calls send plain JSON. Changing it would alter the Content-Type header the service
            // receives.
            string?[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            // No response media types are listed because the call returns no body. If the selector
            // yields null, no Accept header is sent at all.
            string?[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The header is added only when a type was selected, so an empty list never produces
            // an empty Content-Type.
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // The keys must match the placeholders in the route template exactly. A renamed key
            // leaves its placeholder unfilled in the URL.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // This call has no null check, so the body may be omitted, and Data is then null. The
            // awaitable form rejects a null body before sending.
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest;

            // authentication (ApiKey) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // A token is attached only when it is non-empty and no Authorization header is
                // present yet. With a null or empty token, no Authorization header is added here.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<object?>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/pinned-evidence", requestOptions, this.Configuration);

            // The factory property can be set to null after construction. The null check then
            // returns every response, failed or not, without raising.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets one shared factory word its errors for each
                // call. It must match the public method name, or error messages name the wrong
                // operation.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePost", localVarResponse);
                // Checked before returning, so a caller never gets a response the factory classed
                // as a failure.
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Pins evidence to a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="caseId">The case ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePostAsync(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context. This
            // lowers the risk of deadlock when a caller blocks on the returned task.
            await V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePostWithHttpInfoAsync(agencyId, caseId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Pins evidence to a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="caseId">The case ID</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (void)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object?>> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePostWithHttpInfoAsync(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest' is set
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest' when calling ManageApi->V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePost");

            // The null body was rejected above with a 400 ApiException raised on the client side,
            // so no request is sent for it.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string?[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            string?[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest;

            // authentication (ApiKey) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<object?>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/pinned-evidence", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // Same operation name as the blocking form, so both forms report failures alike.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidencePost", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Update case retention data
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="caseId">The case ID</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest"></param>
        /// <returns>void</returns>
        public void V2AgenciesAgencyIdCasesCaseIdRetentionPatch(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest)
        {
            V2AgenciesAgencyIdCasesCaseIdRetentionPatchWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest);
        }

        /// <summary>
        /// Update case retention data 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="caseId">The case ID</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest"></param>
        /// <returns>ApiResponse of Object(void)</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<object?> V2AgenciesAgencyIdCasesCaseIdRetentionPatchWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest)
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest' is set
            if (v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest' when calling ManageApi->V2AgenciesAgencyIdCasesCaseIdRetentionPatch");

            // Reached only after the null check above, so Data is never null for a retention
            // update.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // Retention data is sent as plain JSON, unlike the pinning call.
            string?[] _contentTypes = new string[] {
                "application/json"
            };
            string?[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // The request object is stored as the body here. How it is serialized is left to the
            // client.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest;

            // authentication (ApiKey) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Patch<object?>("/v2/agencies/{agencyId}/cases/{caseId}/retention", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // The name must stay in step with the public operation for errors to name the
                // right call.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRetentionPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Update case retention data
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="caseId">The case ID</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V2AgenciesAgencyIdCasesCaseIdRetentionPatchAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // The response wrapper is discarded. Errors still propagate through the awaited task.
            await V2AgenciesAgencyIdCasesCaseIdRetentionPatchWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Update case retention data 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="caseId">The case ID</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (void)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object?>> V2AgenciesAgencyIdCasesCaseIdRetentionPatchWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest' is set
            if (v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest' when calling ManageApi->V2AgenciesAgencyIdCasesCaseIdRetentionPatch");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string?[] _contentTypes = new string[] {
                "application/json"
            };
            string?[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRetentionPatchRequest;

            // authentication (ApiKey) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PatchAsync<object?>("/v2/agencies/{agencyId}/cases/{caseId}/retention", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRetentionPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Creates a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest"></param>
        /// <returns>V2AgenciesAgencyIdCasesPost201Response</returns>
        public V2AgenciesAgencyIdCasesPost201Response V2AgenciesAgencyIdCasesPost(Guid agencyId, V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest)
        {
            // This form gives the caller only the body. Status code and headers are kept in the
            // WithHttpInfo form.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesPost201Response> localVarResponse = V2AgenciesAgencyIdCasesPostWithHttpInfo(agencyId, v2AgenciesAgencyIdCasesPostRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Creates a case 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest"></param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesPost201Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesPost201Response> V2AgenciesAgencyIdCasesPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest)
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesPostRequest' is set
            if (v2AgenciesAgencyIdCasesPostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesPostRequest' when calling ManageApi->V2AgenciesAgencyIdCasesPost");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string?[] _contentTypes = new string[] {
                "application/json"
            };
            // This is the only call in this class that lists a response type, because creating a
            // case returns a body typed as the 201 response model.
            string?[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Only agencyId goes in the path, since the case does not exist yet and its ID comes
            // back in the response.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = v2AgenciesAgencyIdCasesPostRequest;

            // authentication (ApiKey) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<V2AgenciesAgencyIdCasesPost201Response>("/v2/agencies/{agencyId}/cases", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // Checked before the typed response is returned, so callers of the plain form only
                // get Data from a response the factory accepted.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesPost", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Creates a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesPost201Response</returns>
        public async System.Threading.Tasks.Task<V2AgenciesAgencyIdCasesPost201Response> V2AgenciesAgencyIdCasesPostAsync(Guid agencyId, V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesPost201Response> localVarResponse = await V2AgenciesAgencyIdCasesPostWithHttpInfoAsync(agencyId, v2AgenciesAgencyIdCasesPostRequest, cancellationToken).ConfigureAwait(false);
            // Unwraps after awaiting. Any exception from the factory or the null check reaches the
            // caller through this task.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Creates a case 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency ID</param>
        /// <param name="v2AgenciesAgencyIdCasesPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesPost201Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesPost201Response>> V2AgenciesAgencyIdCasesPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdCasesPostRequest v2AgenciesAgencyIdCasesPostRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesPostRequest' is set
            if (v2AgenciesAgencyIdCasesPostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesPostRequest' when calling ManageApi->V2AgenciesAgencyIdCasesPost");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string?[] _contentTypes = new string[] {
                "application/json"
            };
            string?[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = v2AgenciesAgencyIdCasesPostRequest;

            // authentication (ApiKey) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<V2AgenciesAgencyIdCasesPost201Response>("/v2/agencies/{agencyId}/cases", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesPost", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

    }
}
