using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Transcription.Model;

namespace Norderio.Partner.Api.Client.Transcription.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class ManageApi : IDisposable, IManageApi, IManageApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IManageApiAsync
    {
        private bool _isDisposed;
        /// <summary>
        /// Until a constructor replaces it, this factory returns null for every response, meaning
        /// no call is turned into an exception.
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
        /// using Configuration.Default
        /// </summary>
        /// <param name="basePath">The base path</param>
        /// <returns></returns>
        public ManageApi(String basePath)
        {
            // A null base path is passed on into the merge, which leaves the base path to the
            // global configuration rather than forcing one.
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Configuration { BasePath = basePath }
            );
            // The client is built from the merged base path, so later changes to
            // Configuration.BasePath do not move requests already routed through this ApiClient.
            ApiClient = new ApiClient(Configuration.BasePath);
            // One ApiClient serves as both the synchronous and the asynchronous client, so both
            // call paths share the same connection.
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// </summary>
        /// <returns></returns>
        public ManageApi(Configuration configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");

            // Settings from the given configuration are merged over the global instance, so the
            // caller only needs to set the values that differ from it.
            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(GlobalConfiguration.Instance, configuration);
            ApiClient = new ApiClient(Configuration.BasePath);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using an existing HttpClient.
        /// </summary>
        /// <param name="client">An instance of HttpClient.</param>
        /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient.</param>
        public ManageApi(HttpClient client, HttpClientHandler handler = null) : this(client, (string)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using an existing HttpClient and a base path.
        /// </summary>
        /// <param name="client">An instance of HttpClient.</param>
        /// <param name="basePath">The base path.</param>
        /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient.</param>
        public ManageApi(HttpClient client, String basePath, HttpClientHandler handler = null)
        {
            if (client == null) throw new ArgumentNullException("client");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Configuration { BasePath = basePath }
            );
            // The caller's HttpClient is wrapped rather than created, so its lifetime and handler
            // settings stay with the caller.
            ApiClient = new ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using an existing HttpClient and a Configuration object.
        /// </summary>
        /// <param name="client">An instance of HttpClient.</param>
        /// <param name="configuration">The configuration object.</param>
        /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient.</param>
        public ManageApi(HttpClient client, Configuration configuration, HttpClientHandler handler = null)
        {
            // Both arguments are checked before anything is assigned, so a failed call never
            // leaves a half-built instance.
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (client == null) throw new ArgumentNullException("client");

            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(GlobalConfiguration.Instance, configuration);
            ApiClient = new ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public ManageApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            // With injected clients, ApiClient stays null, so Dispose has nothing to release and
            // the caller keeps ownership of both clients.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            // The configuration is used as given here, with no merge over the global instance.
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already been done, so the runtime need not run a finalizer for this
            // object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    // Only an ApiClient held by this instance is disposed; if the property was set
                    // to null, nothing is disposed.
                    ApiClient?.Dispose();
                }
                this._isDisposed = true;
            }
        }

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Norderio.Partner.Api.Client.Shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                // Only a single-target delegate is returned; a combined (multicast) factory would
                // run every target but keep only the last result, so the getter throws instead of
                // silently dropping exceptions. Because the check is in the getter, a multicast
                // value is accepted when set and only fails on the next API call.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets or sets the API client. This is the default API client for making HTTP calls.
        /// </summary>
        /// <value>The API client.</value>
        public ApiClient ApiClient { get; set; }

        /// <summary>
        /// Gets or sets an instance of the IApiClient
        /// </summary>
        /// <value>An instance of the IApiClient</value>
        public Norderio.Partner.Api.Client.Shared.ISynchronousClient Client { get; set; }

        /// <summary>
        /// Gets or sets an instance of the IApiClient
        /// </summary>
        /// <value>An instance of the IApiClient</value>
        public Norderio.Partner.Api.Client.Shared.IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// Request evidence transcription. Submit a request to create a transcription for a video.  The video can be in any state of Ready for Review, Review, Approved, or Transfer Into Specified State.  Once submitting the request, the inflight status of the transcription will be set to true and the inflight errors will be cleared.  The actual attempt to generate the transcription will be made periodically.  You can use the [Check transcription availability endpoint](#/Manage/ManageApi_CheckTranscriptionAvailability) to see when the transcription was requested and the success or failure of transcription request.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">evidence ID (optional)</param>
        /// <param name="agencyId">agency ID (optional)</param>
        /// <param name="submitTranscriptionRequestRequest">Transcription request (optional, default to {&quot;isHighRanked&quot;:true})</param>
        /// <returns></returns>
        public void SubmitTranscriptionRequest(Guid evidenceId, Guid agencyId, SubmitTranscriptionRequestRequest submitTranscriptionRequestRequest = default)
        {
            // The response is dropped here; errors still surface as exceptions raised inside the
            // call.
            SubmitTranscriptionRequestWithHttpInfo(evidenceId, agencyId, submitTranscriptionRequestRequest);
        }

        /// <summary>
        /// Request evidence transcription. Submit a request to create a transcription for a video.  The video can be in any state of Ready for Review, Review, Approved, or Transfer Into Specified State.  Once submitting the request, the inflight status of the transcription will be set to true and the inflight errors will be cleared.  The actual attempt to generate the transcription will be made periodically.  You can use the [Check transcription availability endpoint](#/Manage/ManageApi_CheckTranscriptionAvailability) to see when the transcription was requested and the success or failure of transcription request.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">evidence ID (optional)</param>
        /// <param name="agencyId">agency ID (optional)</param>
        /// <param name="submitTranscriptionRequestRequest">Transcription request (optional, default to {&quot;isHighRanked&quot;:true})</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> SubmitTranscriptionRequestWithHttpInfo(Guid evidenceId, Guid agencyId, SubmitTranscriptionRequestRequest submitTranscriptionRequestRequest = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            String[] _contentTypes = new String[] { 
                "application/json"
            };
            String _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            // A null result means no suitable content type was found, and the header is then left
            // out instead of being sent empty.
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            // to determine the Accept header
            String[] _accepts = new String[] {
            };
            // The accept list is empty, so this lookup decides whether any Accept header is sent
            // at all.
            var _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            // The GUIDs fill the {evidenceId} and {agencyId} placeholders in the route path; both
            // are always sent, even when they are Guid.Empty.
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // When no request body is given, the default parameter leaves Data null.
            requestOptions.Data = submitTranscriptionRequestRequest;
            // authentication (AuthorizationHeader) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Example: an access token "abc" yields the header value "Bearer abc".
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Error status codes do not throw here; only the exception factory check below turns a
            // failed response into an exception.
            var response = this.Client.Post<Object>("/evidence/{evidenceId}/{agencyId}/transcription", requestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                // The operation name is passed so the factory can build a message that names the
                // failing call.
                var exception = ExceptionFactory("SubmitTranscriptionRequest", response);
                if (exception != null) throw exception;
            }

            // The raw response is returned so callers can read its status and headers even though
            // the body carries no typed result.
            return response;
        }

        /// <summary>
        /// Request evidence transcription. Submit a request to create a transcription for a video.  The video can be in any state of Ready for Review, Review, Approved, or Transfer Into Specified State.  Once submitting the request, the inflight status of the transcription will be set to true and the inflight errors will be cleared.  The actual attempt to generate the transcription will be made periodically.  You can use the [Check transcription availability endpoint](#/Manage/ManageApi_CheckTranscriptionAvailability) to see when the transcription was requested and the success or failure of transcription request.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">evidence ID (optional)</param>
        /// <param name="agencyId">agency ID (optional)</param>
        /// <param name="submitTranscriptionRequestRequest">Transcription request (optional, default to {&quot;isHighRanked&quot;:true})</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task SubmitTranscriptionRequestAsync(Guid evidenceId, Guid agencyId, SubmitTranscriptionRequestRequest submitTranscriptionRequestRequest = default, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, which avoids deadlocks when callers block on the task.
            await SubmitTranscriptionRequestWithHttpInfoAsync(evidenceId, agencyId, submitTranscriptionRequestRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Request evidence transcription. Submit a request to create a transcription for a video.  The video can be in any state of Ready for Review, Review, Approved, or Transfer Into Specified State.  Once submitting the request, the inflight status of the transcription will be set to true and the inflight errors will be cleared.  The actual attempt to generate the transcription will be made periodically.  You can use the [Check transcription availability endpoint](#/Manage/ManageApi_CheckTranscriptionAvailability) to see when the transcription was requested and the success or failure of transcription request.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">evidence ID (optional)</param>
        /// <param name="agencyId">agency ID (optional)</param>
        /// <param name="submitTranscriptionRequestRequest">Transcription request (optional, default to {&quot;isHighRanked&quot;:true})</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Object>> SubmitTranscriptionRequestWithHttpInfoAsync(Guid evidenceId, Guid agencyId, SubmitTranscriptionRequestRequest submitTranscriptionRequestRequest = default, CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            String[] _contentTypes = new String[] {
                "application/json"
            };
            String _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            // to determine the Accept header
            String[] _accepts = new String[] {
            };
            var _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = submitTranscriptionRequestRequest;
            // authentication (AuthorizationHeader) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The token cancels the HTTP exchange itself; a request that has already reached the
            // server may still be processed there.
            var response = await this.AsynchronousClient.PostAsync<Object>("/evidence/{evidenceId}/{agencyId}/transcription", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);
            // This follows the same error handling as the synchronous path, so both variants throw
            // the same exception for the same response.
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("SubmitTranscriptionRequest", response);
                if (exception != null) throw exception;
            }

            return response;
        }
    }
}
