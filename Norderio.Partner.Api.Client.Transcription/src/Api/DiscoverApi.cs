using System;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Transcription.Model;

namespace Norderio.Partner.Api.Client.Transcription.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class DiscoverApi : IDisposable, IDiscoverApi, IDiscoverApiSync, IApiAccessor, IDiscoverApiAsync
    {
        private bool _isDisposed;
        /// <summary>
        /// Placeholder hook that never raises anything. Every constructor replaces it with the
        /// default factory, so it only applies if a derived path skips them.
        /// </summary>
        private ExceptionFactory? _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using the global configuration
        /// </summary>
        public DiscoverApi() : this((string)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// </summary>
        /// <param name="basePath">The base path of the API</param>
        public DiscoverApi(string basePath)
        {
            // The global settings are passed first and a configuration holding only the base path
            // second. BasePath is then read from the merged result, not from the argument.
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            // The client is built from the merged base path, so a null basePath relies on the
            // global configuration supplying one.
            this.ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(this.Configuration.BasePath);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="configuration">An instance of Configuration</param>
        public DiscoverApi(Norderio.Partner.Api.Client.Shared.Configuration configuration)
        {
            // Null is rejected before merging, so a missing configuration cannot silently fall
            // back to global settings alone.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            this.ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(this.Configuration.BasePath);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a http client.
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="handler">An optional HttpClientHandler that allows the use of HttpCompletionOption.ResponseHeadersRead</param>
        public DiscoverApi(HttpClient client, HttpClientHandler? handler = null) : this(client,
            (string)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a http client
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="basePath">The base path of the API</param>
        /// <param name="handler">An optional HttpClientHandler that allows the use of HttpCompletionOption.ResponseHeadersRead</param>
        public DiscoverApi(HttpClient client, string basePath, HttpClientHandler? handler = null)
        {
            // Only the client is checked. A null basePath is allowed and leaves the base path to
            // the global configuration.
            if (client == null) throw new ArgumentNullException("client");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );

            // The caller's HttpClient is wrapped, and the optional handler is passed along with
            // it. This instance then owns the wrapping ApiClient and disposes it.
            this.ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a http client
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="configuration">An instance of Configuration</param>
        /// <param name="handler">An optional HttpClientHandler that allows the use of HttpCompletionOption.ResponseHeadersRead</param>
        public DiscoverApi(HttpClient client, Norderio.Partner.Api.Client.Shared.Configuration configuration, HttpClientHandler? handler = null)
        {
            // The configuration is checked before the client, so passing null for both reports
            // "configuration".
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            if (client == null) throw new ArgumentNullException("client");
            
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            // This uses the merged base path, not configuration.BasePath directly.
            this.ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using the given clients and configuration
        /// </summary>
        /// <param name="client">The synchronous client</param>
        /// <param name="asyncClient">The asynchronous client</param>
        /// <param name="configuration">The configuration</param>
        public DiscoverApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            // These clients are used as given and ApiClient stays null. Dispose therefore never
            // disposes injected clients, and the caller keeps ownership of them.
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            // Client and AsynchronousClient may be different objects. The sync methods only use
            // Client and the async methods only use AsynchronousClient, so each must be usable on
            // its own.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            // The configuration is not merged with GlobalConfiguration here, unlike in the other
            // constructors. Base path and access token come only from this object.
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed because cleanup already ran. Derived classes that
            // override Dispose(bool) inherit this.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are no-ops, so the ApiClient is disposed at most once.
            if (this._isDisposed) return;

            if (disposing)
            {
                // The null-conditional covers the injected-clients constructor, where ApiClient is
                // never assigned.
                this.ApiClient?.Dispose();
            }

            // The flag is set even when disposing is false, so a later explicit Dispose will not
            // touch the ApiClient.
            this._isDisposed = true;
        }

        /// <summary>
        /// Gets the current instance of the ApiClient
        /// </summary>
        /// <value>An instance of the ApiClient</value>
        public Norderio.Partner.Api.Client.Shared.ApiClient ApiClient { get; set; }

        /// <summary>
        /// Gets or sets an instance of IAsynchronousClient
        /// </summary>
        public IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// Gets or sets an instance of ISynchronousClient
        /// </summary>
        public ISynchronousClient Client { get; set; }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // This reads the stored configuration, which is the merged one except with the
            // injected-clients constructor.
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public Norderio.Partner.Api.Client.Shared.IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Norderio.Partner.Api.Client.Shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                // A null hook is allowed and disables error raising. Each call site checks for
                // null before invoking it.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    // Invoking a combined delegate returns only the last handler's result, so the
                    // exceptions built by the other handlers would be lost. Rejecting multicast
                    // makes exactly one hook decide whether a response becomes an exception.
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            // The setter does not validate. A multicast delegate is accepted here and only fails
            // the next time the getter runs, which is during a request.
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Get Transcription 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">The evidence identifier</param>
        /// <param name="agencyId">The agency identifier</param>
        /// <returns>GetTranscription200Response</returns>
        public GetTranscription200Response GetTranscription(Guid evidenceId, Guid agencyId)
        {
            // Only Data is returned, and the status code and headers are dropped. Use the
            // WithHttpInfo form when those are needed.
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetTranscription200Response> localVarResponse = GetTranscriptionWithHttpInfo(evidenceId, agencyId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get Transcription 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">The evidence identifier</param>
        /// <param name="agencyId">The agency identifier</param>
        /// <returns>ApiResponse of GetTranscription200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<GetTranscription200Response> GetTranscriptionWithHttpInfo(Guid evidenceId, Guid agencyId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // to determine the Content-Type header
            String[] _contentTypes = new String[] {
            };
            // The GET has no body and the list is empty, so a Content-Type header is only sent if
            // the helper returns a value for an empty list.
            String localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            String[] _accepts = new String[] {
                    "application/json"
                };

            var localVarContentType = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarContentType);

            // The keys must match the placeholders in "/{evidenceId}/{agencyId}". A renamed key
            // would leave a placeholder unfilled in the URL.
            localVarRequestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The bearer header is only added when a token is configured and no Authorization
            // header exists yet. An empty or null token sends the request unauthenticated rather
            // than with a bare "Bearer " value.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is concatenated as is, so it must not already carry the "Bearer "
                // prefix. Otherwise the header would read "Bearer Bearer ...".
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<GetTranscription200Response>("/{evidenceId}/{agencyId}", localVarRequestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // The hook sees every response, successful or not, and decides by itself whether
                // to throw. Returning null hands the response back to the caller unchanged. The
                // operation name lets one hook tell the endpoints apart.
                Exception? exception = ExceptionFactory("GetTranscription", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get Transcription 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">The evidence identifier</param>
        /// <param name="agencyId">The agency identifier</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetTranscription200Response</returns>
        public async System.Threading.Tasks.Task<GetTranscription200Response> GetTranscriptionAsync(Guid evidenceId, Guid agencyId, System.Threading.CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) stops the continuation from resuming on a captured context.
            // This avoids deadlocks when a caller blocks on the returned task.
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetTranscription200Response> localVarResponse = await GetTranscriptionWithHttpInfoAsync(evidenceId, agencyId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Get Transcription 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">The evidence identifier</param>
        /// <param name="agencyId">The agency identifier</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetTranscription200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<GetTranscription200Response>> GetTranscriptionWithHttpInfoAsync(Guid evidenceId, Guid agencyId, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // to determine the Content-Type header
            String[] _contentTypes = new String[] {
            };
            String localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            String[] _accepts = new String[] {
                    "application/json"
                };

            var localVarContentType = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarContentType);

            // These keys must match the placeholders in the route template.
            localVarRequestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // This is the same token rule as the sync form, which keeps the two call styles
            // sending identical headers.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<GetTranscription200Response>("/{evidenceId}/{agencyId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // This uses the same operation name as the sync form, so a hook handles both
                // identically.
                Exception? exception = ExceptionFactory("GetTranscription", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get Transcription Status 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">The evidence identifier</param>
        /// <param name="agencyId">The agency identifier</param>
        /// <returns>GetTranscriptionStatus200Response</returns>
        public GetTranscriptionStatus200Response GetTranscriptionStatus(Guid evidenceId, Guid agencyId)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetTranscriptionStatus200Response> localVarResponse = GetTranscriptionStatusWithHttpInfo(evidenceId, agencyId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get Transcription Status 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">The evidence identifier</param>
        /// <param name="agencyId">The agency identifier</param>
        /// <returns>ApiResponse of GetTranscriptionStatus200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<GetTranscriptionStatus200Response> GetTranscriptionStatusWithHttpInfo(Guid evidenceId, Guid agencyId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // to determine the Content-Type header
            String[] _contentTypes = new String[] {
            };
            String localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            String[] _accepts = new String[] {
                    "application/json"
                };

            var localVarContentType = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarContentType);

            localVarRequestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<GetTranscriptionStatus200Response>("/{evidenceId}/{agencyId}/status", localVarRequestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // The name differs from the transcription call, so a hook can treat a status query
                // separately.
                Exception? exception = ExceptionFactory("GetTranscriptionStatus", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get Transcription Status 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">The evidence identifier</param>
        /// <param name="agencyId">The agency identifier</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetTranscriptionStatus200Response</returns>
        public async System.Threading.Tasks.Task<GetTranscriptionStatus200Response> GetTranscriptionStatusAsync(Guid evidenceId, Guid agencyId, System.Threading.CancellationToken cancellationToken = default)
        {
            // Data may be null if the response body was empty or could not be read, and this
            // method does not check for it.
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetTranscriptionStatus200Response> localVarResponse = await GetTranscriptionStatusWithHttpInfoAsync(evidenceId, agencyId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Get Transcription Status 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">The evidence identifier</param>
        /// <param name="agencyId">The agency identifier</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetTranscriptionStatus200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<GetTranscriptionStatus200Response>> GetTranscriptionStatusWithHttpInfoAsync(Guid evidenceId, Guid agencyId, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // to determine the Content-Type header
            String[] _contentTypes = new String[] {
            };
            String localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            String[] _accepts = new String[] {
                    "application/json"
                };

            var localVarContentType = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarContentType);

            localVarRequestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<GetTranscriptionStatus200Response>("/{evidenceId}/{agencyId}/status", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // The hook runs after the awaited response. An exception it returns is thrown from
                // the task, not when the method is called.
                Exception? exception = ExceptionFactory("GetTranscriptionStatus", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }
    }
}
