using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Cases.Model;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IShareApi
    {
        private bool _isDisposed;

        /// <summary>
        /// The starting factory returns null for every response, so nothing is thrown until a
        /// constructor replaces it with the default factory.
        /// </summary>
        private ExceptionFactory _exceptionFactory = (name, response) => null;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi"/> class
        /// using Configuration object.
        /// </summary>
        public ShareApi() : this((string)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi"/> class
        /// using Configuration class.
        /// </summary>
        /// <param name="basePath">Base path</param>
        public ShareApi(string basePath)
        {
            // Values passed in are merged over GlobalConfiguration.Instance, so global settings
            // such as the access token still apply when only a base path is given. A null basePath
            // takes the global base path.
            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            // The ApiClient is built from the merged BasePath, not the raw argument, so a null
            // argument still yields a usable address.
            ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(Configuration.BasePath);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            // The default factory replaces the one set in the field initializer, so failed
            // responses become exceptions.
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi"/> class
        /// using Configuration object.
        /// </summary>
        /// <param name="configuration">An instance of Configuration.</param>
        public ShareApi(Norderio.Partner.Api.Client.Shared.Configuration configuration)
        {
            // A null configuration is rejected before merging, so the merge always has a
            // caller-supplied layer.
            if (configuration == null) throw new ArgumentNullException("configuration");

            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            // Same ordering as the base-path constructor: merge first, then create the client from
            // the merged base path.
            ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(Configuration.BasePath);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="handler">HttpClientHandler</param>
        public ShareApi(HttpClient client, HttpClientHandler handler = null) : this(client, (string)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="basePath">Base path</param>
        /// <param name="handler">HttpClientHandler</param>
        public ShareApi(HttpClient client, string basePath, HttpClientHandler handler = null)
        {
            // The supplied HttpClient is required. The handler may be null and is passed through
            // as given.
            if (client == null) throw new ArgumentNullException("client");

            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            // The caller's HttpClient is wrapped rather than a new one created. Dispose still goes
            // through ApiClient.Dispose.
            ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="configuration">An instance of Configuration.</param>
        /// <param name="handler">HttpClientHandler</param>
        public ShareApi(HttpClient client, Norderio.Partner.Api.Client.Shared.Configuration configuration, HttpClientHandler handler = null)
        {
            // Both arguments are required. Configuration is checked first, so when both are null
            // the exception names configuration.
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (client == null) throw new ArgumentNullException("client");

            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            // Combines the caller's HttpClient with the merged configuration, so the global token
            // and headers still apply.
            ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public ShareApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            // All three collaborators are required because this constructor applies them directly
            // with no global merge.
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            // No ApiClient is created here, so ApiClient stays null and Dispose leaves the
            // caller's clients alone; the caller keeps ownership of them.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            // This configuration is used as given. GlobalConfiguration.Instance is not merged in
            // here.
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because Dispose(true) has already released everything
            // this instance holds.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose resources.
        /// </summary>
        /// <param name="disposing">Boolean to determine if we are disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the ApiClient built by a constructor is disposed. The flag makes a second
            // Dispose call do nothing.
            if(!_isDisposed && disposing)
            {
                ApiClient?.Dispose();
            }
            // The flag is set on every path, including a call with disposing false, so any later
            // Dispose(true) skips the client.
            _isDisposed = true;
        }

        #endregion IDisposable Support

        /// <summary>
        /// Gets the API client.
        /// </summary>
        /// <value>An instance of the ApiClient</value>
        public Norderio.Partner.Api.Client.Shared.ApiClient ApiClient { get; set; }

        /// <summary>
        /// Gets or sets the AsynchronousClient
        /// </summary>
        /// <value>An instance of the AsynchronousClient</value>
        public Norderio.Partner.Api.Client.Shared.IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        ///  Gets or sets the Client.
        /// </summary>
        /// <value>An instance of the Client</value>
        public Norderio.Partner.Api.Client.Shared.ISynchronousClient Client { get; set; }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // Reads the current Configuration, so replacing that property changes the base path
            // reported here.
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public Norderio.Partner.Api.Client.Shared.IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                // A multicast delegate would run every handler but keep only the last result, so
                // earlier exceptions would be lost. Reading the property throws instead, and every
                // call path reads it after each request.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Create evidence share download.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="v1AgenciesAgencyIdEvidenceShareDownloadPostRequest">Download request</param>
        /// <returns>V1AgenciesAgencyIdEvidenceShareDownloadPost201Response</returns>
        public V1AgenciesAgencyIdEvidenceShareDownloadPost201Response V1AgenciesAgencyIdEvidenceShareDownloadPost(Guid agencyId, V1AgenciesAgencyIdEvidenceShareDownloadPostRequest v1AgenciesAgencyIdEvidenceShareDownloadPostRequest)
        {
            // Errors surface from the WithHttpInfo call through the exception factory, not here.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V1AgenciesAgencyIdEvidenceShareDownloadPost201Response> localVarResponse = V1AgenciesAgencyIdEvidenceShareDownloadPostWithHttpInfo(agencyId, v1AgenciesAgencyIdEvidenceShareDownloadPostRequest);
            // Only the deserialized body is returned; status and headers are available through the
            // WithHttpInfo variant.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Create evidence share download.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="v1AgenciesAgencyIdEvidenceShareDownloadPostRequest">Download request</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceShareDownloadPost201Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V1AgenciesAgencyIdEvidenceShareDownloadPost201Response> V1AgenciesAgencyIdEvidenceShareDownloadPostWithHttpInfo(Guid agencyId, V1AgenciesAgencyIdEvidenceShareDownloadPostRequest v1AgenciesAgencyIdEvidenceShareDownloadPostRequest)
        {
            // verify the required parameter 'v1AgenciesAgencyIdEvidenceShareDownloadPostRequest' is set
            if (v1AgenciesAgencyIdEvidenceShareDownloadPostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ShareApi->V1AgenciesAgencyIdEvidenceShareDownloadPost");

            // Each call builds fresh options, so headers and parameters never carry over between
            // requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new();

            // to determine the Content-Type header
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            // The request body is sent as a JSON:API document, so Content-Type is chosen from that
            // one media type.
            String localVarRequestContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // The Guid is converted to its string form for URL substitution.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The request model becomes the body and is serialized by the client.
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceShareDownloadPostRequest;

            // authentication (BearerAuth) required
            // http bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // A caller-set Authorization header takes precedence because the bearer token is
                // added only when none is present. An empty or null token sends no Authorization
                // header.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The path template placeholder must match the "agencyId" key added to PathParameters,
            // or the value is not filled in.
            var localVarResponse = this.Client.Post<V1AgenciesAgencyIdEvidenceShareDownloadPost201Response>("/v1/agencies/{agencyId}/evidence-share/downloads", localVarRequestOptions, this.Configuration);
            // The factory runs on every response, including successes, and decides whether to
            // throw. A null factory or a null result returns the response unchanged.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets a custom factory tell the calls apart, so
                // keep it stable if the method is renamed.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceShareDownloadPost", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned so callers can inspect status and headers.
            return localVarResponse;
        }

        /// <summary>
        /// Create evidence share download.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="v1AgenciesAgencyIdEvidenceShareDownloadPostRequest">Download request</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceShareDownloadPost201Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V1AgenciesAgencyIdEvidenceShareDownloadPost201Response> V1AgenciesAgencyIdEvidenceShareDownloadPostAsync(Guid agencyId, V1AgenciesAgencyIdEvidenceShareDownloadPostRequest v1AgenciesAgencyIdEvidenceShareDownloadPostRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context, which
            // prevents deadlocks when callers block on the task.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V1AgenciesAgencyIdEvidenceShareDownloadPost201Response> localVarResponse = await V1AgenciesAgencyIdEvidenceShareDownloadPostWithHttpInfoAsync(agencyId, v1AgenciesAgencyIdEvidenceShareDownloadPostRequest, cancellationToken).ConfigureAwait(false);
            // Only the body is returned to the caller.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Create evidence share download.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="v1AgenciesAgencyIdEvidenceShareDownloadPostRequest">Download request</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse of Norderio.Partner.Api.Client.Cases.Model.V1AgenciesAgencyIdEvidenceShareDownloadPost201Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V1AgenciesAgencyIdEvidenceShareDownloadPost201Response>> V1AgenciesAgencyIdEvidenceShareDownloadPostWithHttpInfoAsync(Guid agencyId, V1AgenciesAgencyIdEvidenceShareDownloadPostRequest v1AgenciesAgencyIdEvidenceShareDownloadPostRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'v1AgenciesAgencyIdEvidenceShareDownloadPostRequest' is set
            if (v1AgenciesAgencyIdEvidenceShareDownloadPostRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v1AgenciesAgencyIdEvidenceShareDownloadPostRequest' when calling ShareApi->V1AgenciesAgencyIdEvidenceShareDownloadPost");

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
            localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceShareDownloadPostRequest;

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Cases.Model.V1AgenciesAgencyIdEvidenceShareDownloadPost201Response>("/v1/agencies/{agencyId}/evidence-share/downloads", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceShareDownloadPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get case access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        public V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response V2AgenciesAgencyIdCasesCaseIdAccessListGet(Guid agencyId, Guid caseId)
        {
            // Both ids are value types, so no null checks are needed before the request.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdAccessListGetWithHttpInfo(agencyId, caseId);
            // Returns the deserialized access list, dropping status and headers.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get case access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListGetWithHttpInfo(Guid agencyId, Guid caseId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new();

            // to determine the Content-Type header
            string[] _contentTypes = new string[] {
            };
            // The array is empty because this GET sends no body, so a Content-Type header is added
            // only if the selector returns one for an empty list.
            String localVarRequestContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            // Responses are requested in JSON:API form.
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Both path keys must match the placeholders in the access-list route.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // authentication (BearerAuth) required
            // http bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Same rule as the download call: an existing Authorization header is kept, and an
                // empty token adds nothing.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The placeholders {agencyId} and {caseId} are filled from the PathParameters keys
            // added above.
            var localVarResponse = this.Client.Get<V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list", localVarRequestOptions, this.Configuration);
            // As with the POST, a null factory or a null exception returns the raw response,
            // including non-success status codes.
            if (ExceptionFactory != null)
            {
                // The operation name identifies this call to the exception factory.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListGet", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response, with status and headers, is returned.
            return localVarResponse;
        }
    }
}
