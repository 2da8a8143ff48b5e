using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Newtonsoft.Json;
using Norderio.Partner.Api.Client.Categories.Model;
using shared = Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Categories.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class ManageApi : IDisposable, IManageApi, IManageApiSync, shared.IApiAccessor, IManageApiAsync
    {
        private bool _isDisposed;
        /// <summary>
        /// The initial factory returns null for every response, meaning nothing is thrown; every
        /// constructor replaces it with the default factory, and a caller may set it to null to
        /// skip the check entirely.
        /// </summary>
        private ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using Configuration.Default
        /// </summary>
        /// <returns></returns>
        public ManageApi() : this((string)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using Configuration.Default and using a custom basePath/host.
        /// </summary>
        /// <param name="basePath">The target base path.</param>
        /// <returns></returns>
        public ManageApi(string basePath)
        {
            // Values from the passed configuration take part in a merge with the global instance,
            // so a null basePath here presumably leaves the global base path in effect.
            this.Configuration = shared.Configuration.MergeConfigurations(
                shared.GlobalConfiguration.Instance,
                new shared.Configuration { BasePath = basePath }
            );
            // The ApiClient is built from the merged base path, not the raw argument, so it
            // targets the same host that GetBasePath reports.
            this.ApiClient = new shared.ApiClient(this.Configuration.BasePath);
            // One ApiClient serves as both the synchronous and asynchronous client, so replacing
            // either property later makes the two paths diverge.
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a Configuration object.
        /// </summary>
        /// <param name="configuration"> An instance of Configuration.</param>
        /// <returns></returns>
        public ManageApi(shared.Configuration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            this.Configuration = shared.Configuration.MergeConfigurations(
                shared.GlobalConfiguration.Instance,
                configuration
            );
            this.ApiClient = new shared.ApiClient(this.Configuration.BasePath);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class.
        /// using a HttpClient and HttpClientHandler to specify your own settings
        /// Dispose Method will not dispose the HttpClientHandler or the HttpClient, you will need to clean those up yourself
        /// </summary>
        public ManageApi(System.Net.Http.HttpClient client, System.Net.Http.HttpClientHandler handler = null) : this(client, (string)null, handler)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a HttpClient, HttpClientHandler and a custom basePath/host.
        /// Dispose Method will not dispose the HttpClientHandler or the HttpClient, you will need to clean those up yourself.
        /// </summary>
        /// <param name="basePath">The target base path.</param>
        public ManageApi(System.Net.Http.HttpClient client, string basePath, System.Net.Http.HttpClientHandler handler = null)
        {
            if (client == null)
                throw new ArgumentNullException("client cannot be null");

            this.Configuration = shared.Configuration.MergeConfigurations(
                shared.GlobalConfiguration.Instance,
                new shared.Configuration { BasePath = basePath }
            );
            // The supplied HttpClient and handler are passed through to the ApiClient; Dispose on
            // this class still calls ApiClient.Dispose, and per the summary the caller keeps
            // ownership of the HttpClient and handler.
            this.ApiClient = new shared.ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a HttpClient and HttpClientHandler to specify your own settings
        /// using a Configuration object and client instance.
        /// Dispose Method will not dispose the HttpClientHandler or the HttpClient, you will need to clean those up yourself.
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="configuration"> An instance of Configuration.</param>
        /// <param name="handler">An instance of HttpClientHandler</param>
        /// <returns></returns>
        public ManageApi(System.Net.Http.HttpClient client, shared.Configuration configuration, System.Net.Http.HttpClientHandler handler = null)
        {
            // Configuration is checked before client, so when both are null the reported argument
            // is configuration.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            if (client == null)
                throw new ArgumentNullException("client cannot be null");

            this.Configuration = shared.Configuration.MergeConfigurations(
                shared.GlobalConfiguration.Instance,
                configuration
            );
            this.ApiClient = new shared.ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class.
        /// using a shared.ISynchronousClient and shared.IAsynchronousClient and shared.IReadableConfiguration to specify your own settings
        /// Dispose Method will not dispose the HttpClientHandler or the HttpClient, you will need to clean those up yourself
        /// </summary>
        public ManageApi(shared.ISynchronousClient client, shared.IAsynchronousClient asyncClient, shared.IReadableConfiguration configuration)
        {
            if (client == null)
                throw new ArgumentNullException("client");
            if (asyncClient == null)
                throw new ArgumentNullException("asyncClient");
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            // With injected clients ApiClient stays null, so Dispose has nothing to release and
            // the caller owns the lifetime of both clients; the configuration is used as given,
            // without merging in the global one.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            this.Configuration = configuration;
            this.ExceptionFactory = shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization after explicit disposal avoids running cleanup a second
            // time.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        /// <param name='disposing'></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are ignored; the flag is set even when called from a
            // finalizer path with disposing false, in which case managed objects are left alone.
            if (!this._isDisposed)
            {
                if(disposing)
                {
                    // Cleanup if we created anything
                    this.ApiClient?.Dispose();
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Gets or sets the API Client
        /// </summary>
        /// <value>An instance of the shared.ApiClient</value>
        public shared.ApiClient ApiClient { get; set; }

        /// <summary>
        /// Gets or sets an instance of the shared.IAsynchronousClient
        /// </summary>
        /// <value>An instance of the shared.IAsynchronousClient</value>
        public shared.IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// Gets or sets an instance of the shared.ISynchronousClient
        /// </summary>
        /// <value>An instance of the shared.ISynchronousClient</value>
        public shared.ISynchronousClient Client { get; set; }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // Reads from Configuration rather than the client, so with injected clients the
            // reported path may differ from the one the clients actually use.
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public shared.IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                // A multicast delegate would run every handler but hand back only the last one's
                // exception, so earlier handlers' results would be lost silently; the getter
                // refuses that case, which means every read of ExceptionFactory, including those
                // in the request methods, throws once more than one handler is combined.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Store/Update presentation specific data Store/Update presentation specific data.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call. The exception contains the error code and can contain an \&quot;error\&quot; property formatted as described by the standard, but does not have to. </exception>
        /// <param name="agencyId">The unique ID of the agency</param>
        /// <param name="createCategoryRequest"> (optional)</param>
        /// <returns>CreateCategory201Response</returns>
        public CreateCategory201Response CreateCategory(Guid agencyId, CreateCategoryRequest? createCategoryRequest = null)
        {
            // A failure raised by the exception factory propagates from here; otherwise Data is
            // returned even if the factory let a non-success response through, in which case it
            // may be null or default.
            shared.ApiResponse<CreateCategory201Response> localVarResponse = CreateCategoryWithHttpInfo(agencyId, createCategoryRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Store/Update presentation specific data Store/Update presentation specific data.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call. The exception contains the error code and can contain an \&quot;error\&quot; property formatted as described by the standard, but does not have to. </exception>
        /// <param name="agencyId">The unique ID of the agency</param>
        /// <param name="createCategoryRequest"> (optional)</param>
        /// <returns>ApiResponse of CreateCategory201Response</returns>
        public shared.ApiResponse<CreateCategory201Response> CreateCategoryWithHttpInfo(Guid agencyId, CreateCategoryRequest? createCategoryRequest = null)
        {
            shared.RequestOptions localVarRequestOptions = new shared.RequestOptions();

            String[] _contentTypes = new String[] {
                "application/json"
            };

            // to determine the Content-Type header
            String localVarHttpContentType = shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The header is only set when a content type was selected; a null choice leaves
            // Content-Type to the client's defaults.
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String[] _accepts = new String[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Accept is likewise omitted rather than sent empty when no value is selected.
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // The Guid is formatted as text to fill the {agencyId} placeholder in the request
            // path.
            localVarRequestOptions.PathParameters.Add("agencyId", shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // A null request is allowed and is handed to the client as the body unchanged; how it
            // is serialized is up to the client.
            localVarRequestOptions.Data = createCategoryRequest;

            // authentication (AuthorizationRequired) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) &&
                !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            shared.ApiResponse<CreateCategory201Response> localVarResponse = this.Client.Post<CreateCategory201Response>("/v1/categories/{agencyId}", localVarRequestOptions, this.Configuration);
            // The factory sees every response, success or not, and decides whether it becomes an
            // exception; it is read again inside the block, so a multicast value throws
            // InvalidOperationException here before any response handling.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("CreateCategory", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Store/Update presentation specific data Store/Update presentation specific data.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call. The exception contains the error code and can contain an \&quot;error\&quot; property formatted as described by the standard, but does not have to. </exception>
        /// <param name="agencyId">The unique ID of the agency</param>
        /// <param name="createCategoryRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of CreateCategory201Response</returns>
        public async System.Threading.Tasks.Task<CreateCategory201Response> CreateCategoryAsync(Guid agencyId, CreateCategoryRequest? createCategoryRequest = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, which avoids deadlocks when callers block on the task.
            shared.ApiResponse<CreateCategory201Response> localVarResponse = await CreateCategoryWithHttpInfoAsync(agencyId, createCategoryRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Store/Update presentation specific data Store/Update presentation specific data.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call. The exception contains the error code and can contain an \&quot;error\&quot; property formatted as described by the standard, but does not have to. </exception>
        /// <param name="agencyId">The unique ID of the agency</param>
        /// <param name="createCategoryRequest"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of shared.ApiResponse (CreateCategory201Response)</returns>
        public async System.Threading.Tasks.Task<shared.ApiResponse<CreateCategory201Response>> CreateCategoryWithHttpInfoAsync(Guid agencyId, CreateCategoryRequest? createCategoryRequest = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            shared.RequestOptions localVarRequestOptions = new shared.RequestOptions();

            String[] _contentTypes = new String[] {
                "application/json"
            };

            // to determine the Content-Type header
            String localVarHttpContentType = shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            String[] _accepts = new String[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.Data = createCategoryRequest;

            // authentication (AuthorizationRequired) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) &&
                !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            shared.ApiResponse<CreateCategory201Response> localVarResponse = await this.AsynchronousClient.PostAsync<CreateCategory201Response>("/v1/categories/{agencyId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The response is only returned after the factory has had a chance to turn it into an
            // exception, so callers never receive a reply the factory rejected.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("CreateCategory", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

    }
}
