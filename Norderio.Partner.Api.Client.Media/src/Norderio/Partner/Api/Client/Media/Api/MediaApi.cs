using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using Norderio.Partner.Api.Client.Media.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Media.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class MediaApi : IDisposable, IMediaApi, IMediaApiSync, IApiAccessor, IMediaApiAsync
    {
        private bool _isDisposed;
        /// <summary>
        /// Placeholder that yields no exception; every constructor replaces it with the default
        /// factory, so it only applies if a caller later sets the property back to this shape.
        /// </summary>
        private ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Gets the video streaming uri with token.
        /// </summary>
        /// <param name="partnerId">Partner Id.</param>
        /// <param name="evidenceId">Evidence Id.</param>
        /// <param name="fileId">File Id.</param>
        /// <param name="streamingSessionToken">Streaming Session Token.</param>
        /// <param name="autoRotate">Auto rotate the video stream (optional, default to true).</param>
        /// <param name="autoFixPts">Rewrite timestamps to monotonic 1ms PTS for clean MSE buffering (optional, default to true).</param>
        /// <returns>The full streaming uri with token.</returns>
        public Uri GetStreamingUri(Guid partnerId, Guid evidenceId, Guid fileId, string streamingSessionToken, bool autoRotate = true, bool autoFixPts = true)
        {
            // verify the required parameter 'streamingSessionToken' is set
            if (string.IsNullOrWhiteSpace(streamingSessionToken))
                throw new ArgumentException("Parameter streamingSessionToken is required.", nameof(streamingSessionToken));

            var basePath = Configuration.BasePath;
            if (!basePath.EndsWith('/'))
                basePath += "/";

            // bool.ToString gives "True"/"False", and the path segment needs lower case. For
            // example, autoRotate = true and autoFixPts = false give ".../true/false".
            var autoRotateValue = autoRotate.ToString(CultureInfo.InvariantCulture).ToLowerInvariant();
            var autoFixPtsValue = autoFixPts.ToString(CultureInfo.InvariantCulture).ToLowerInvariant();

            // The session token goes into the path as given, with no escaping, and the two flags
            // follow in fixed order: rotate, then PTS fix.
            var path = basePath + $"partner/{partnerId}/evidence/{evidenceId}/file/{fileId}/inline/{streamingSessionToken}/{autoRotateValue}/{autoFixPtsValue}";

            // UriKind.Absolute throws UriFormatException when the configured base path is not an
            // absolute address, such as a relative or empty one.
            return new Uri(path, UriKind.Absolute);
        }
        
        /// <summary>
        /// Gets the video streaming uri with token asynchronously.
        /// </summary>
        /// <param name="partnerId">Partner Id.</param>
        /// <param name="evidenceId">Evidence Id.</param>
        /// <param name="fileId">File Id.</param>
        /// <param name="autoRotate">Auto rotate the video stream (optional, default to true).</param>
        /// <param name="autoFixPts">Rewrite timestamps to monotonic 1ms PTS for clean MSE buffering (optional, default to true).</param>
        /// <param name="token">Token.</param>
        /// <returns>The full streaming uri with token, or null if the token could not be retrieved.</returns>
        public async Task<Uri> GetStreamingUriAsync(Guid partnerId, Guid evidenceId, Guid fileId, bool autoRotate = true, bool autoFixPts = true, CancellationToken token = default)
        {
            // The cancellation token only affects this network call. Building the URI afterwards
            // is synchronous.
            var startInformation = await GetMediaStartInformationAsync(partnerId, evidenceId, fileId, token).ConfigureAwait(false);
            // A missing or blank token produces null instead of an exception, so callers must
            // check for null before using the result. API failures still surface through the fetch
            // above.
            if (string.IsNullOrWhiteSpace(startInformation.StreamingSessionToken))
                return null;
            // Reuses the synchronous builder, so its token check and path format apply here too.
            return GetStreamingUri(partnerId, evidenceId, fileId, startInformation.StreamingSessionToken, autoRotate, autoFixPts);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaApi"/> class
        /// using Configuration object
        /// </summary>
        public MediaApi() : this((string)null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="basePath">The base path</param>
        public MediaApi(String basePath)
        {
            // Settings given locally are merged over the global instance. The parameterless
            // constructor passes a null base path and leaves the outcome to the merge.
            this.Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Shared.Configuration { BasePath = basePath }
            );
            // One ApiClient serves as both the sync and async client, and this instance owns it
            // for disposal.
            ApiClient = new ApiClient(Configuration.BasePath);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            // Installs the shared default so error responses become exceptions unless a caller
            // replaces the factory.
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="configuration">An instance of Configuration</param>
        public MediaApi(Shared.Configuration configuration)
        {
            // Checked before merging so a null configuration fails here with the parameter name,
            // not inside the merge.
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            this.Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new ApiClient(Configuration.BasePath);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaApi"/> class
        /// using HttpClient
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="handler">An optional HttpClientHandler</param>
        public MediaApi(HttpClient client, HttpClientHandler? handler = null) : this(client, (string)null, handler)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaApi"/> class
        /// using HttpClient
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="handler">An optional HttpClientHandler</param>
        public MediaApi(HttpClient client, String basePath, HttpClientHandler? handler = null)
        {
            // The HttpClient is handed to ApiClient, which this instance then disposes in Dispose;
            // whether that also disposes the HttpClient depends on ApiClient.
            if (client == null) throw new ArgumentNullException(nameof(client));

            this.Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Shared.Configuration { BasePath = basePath }
            );
            ApiClient = new ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaApi"/> class
        /// using HttpClient
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="handler">An optional HttpClientHandler</param>
        public MediaApi(HttpClient client, Shared.Configuration configuration, HttpClientHandler? handler = null)
        {
            // The configuration is validated before the client, so a call with both null reports
            // configuration.
            if (configuration == null) throw new ArgumentNullException(nameof(configuration));
            if (client == null) throw new ArgumentNullException(nameof(client));

            this.Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public MediaApi(ISynchronousClient client, IAsynchronousClient asyncClient,
            IReadableConfiguration configuration)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            if (asyncClient == null) throw new ArgumentNullException(nameof(asyncClient));
            if (configuration == null) throw new ArgumentNullException(nameof(configuration));

            // These clients are used as given. ApiClient stays null, and the configuration is not
            // merged with the global instance.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            this.Configuration = configuration;
            // Set here as well so injected clients get the same error handling as built ones.
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup managed resources
        /// </summary>
        /// <param name="disposing">Whether we are disposing (true) or being called by GC (false)</param>
        protected virtual void Dispose(bool disposing)
        {
            // ApiClient is only set by the constructors that build it. Clients passed into the
            // ISynchronousClient/IAsynchronousClient constructor stay with the caller and are
            // never disposed here.
            if (disposing && !_isDisposed)
                ApiClient?.Dispose();

            // Set even when not disposing, so a later Dispose(true) will not dispose ApiClient a
            // second time.
            _isDisposed = true;
        }
        /// <summary>
        /// Holds the ApiClient if created
        /// </summary>
        public Shared.ApiClient ApiClient { get; set; } = null;

        /// <summary>
        /// The client for accessing this underlying API asynchronously.
        /// </summary>
        public Shared.IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// The client for accessing this underlying API synchronously.
        /// </summary>
        public Shared.ISynchronousClient Client { get; set; }
 
        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // Reads the stored configuration, which in the merging constructors reflects any
            // global base path.
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public Shared.IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                // A multicast delegate would run every handler but hand back only the last result,
                // so earlier exceptions would be lost silently. Any factory with more than one
                // target is refused at read time, which means every API call fails while one is
                // set.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Retrieves information about how to start streaming audio or video files with the API. 
        /// The response can be used to create a direct stream URL by using the streamingSessionToken in the path. 
        /// The tokens returned for archived files and uploaded fragments are different. 
        /// When requesting an archived file, the response includes an envelope encryption key for decrypting the file client side.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner Id.</param>
        /// <param name="evidenceId">Evidence Id.</param>
        /// <param name="fileId">File Id.</param>
        /// <returns>GetMediaStartInformation200Response</returns>
        public GetMediaStartInformation200Response GetMediaStartInformation(Guid partnerId, Guid evidenceId, Guid fileId)
        {
            // Only the body is returned. Use the WithHttpInfo variant when status code or headers
            // are needed.
            var localVarResponse = GetMediaStartInformationWithHttpInfo(partnerId, evidenceId, fileId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Retrieves information about how to start streaming audio or video files with the API. 
        /// The response can be used to create a direct stream URL by using the streamingSessionToken in the path. 
        /// The tokens returned for archived files and uploaded fragments are different. 
        /// When requesting an archived file, the response includes an envelope encryption key for decrypting the file client side.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner Id.</param>
        /// <param name="evidenceId">Evidence Id.</param>
        /// <param name="fileId">File Id.</param>
        /// <returns>ApiResponse of GetMediaStartInformation200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<GetMediaStartInformation200Response> GetMediaStartInformationWithHttpInfo(Guid partnerId, Guid evidenceId, Guid fileId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // GET sends no body, so no content type is offered and the Content-Type header is
            // normally omitted.
            string[] _contentTypes = new string[] {
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // The three IDs travel as query parameters of /media/fileStreamStartUris, not as path
            // segments.
            localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "partnerId", partnerId));
            localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "evidenceId", evidenceId));
            localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "fileId", fileId));

            // authentication (OAuth2) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // A bearer header is added only when an access token is configured, and it never
                // overwrites an Authorization header already present in the options.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<GetMediaStartInformation200Response>("/media/fileStreamStartUris", localVarRequestOptions, this.Configuration);

            // Reading ExceptionFactory can throw for a multicast delegate. When the factory is
            // null, no check runs and error responses are returned to the caller as ordinary
            // results.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("GetMediaStartInformation", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Retrieves information about how to start streaming audio or video files with the API. 
        /// The response can be used to create a direct stream URL by using the streamingSessionToken in the path. 
        /// The tokens returned for archived files and uploaded fragments are different. 
        /// When requesting an archived file, the response includes an envelope encryption key for decrypting the file client side.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner Id.</param>
        /// <param name="evidenceId">Evidence Id.</param>
        /// <param name="fileId">File Id.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetMediaStartInformation200Response</returns>
        public async System.Threading.Tasks.Task<GetMediaStartInformation200Response> GetMediaStartInformationAsync(Guid partnerId, Guid evidenceId, Guid fileId, System.Threading.CancellationToken cancellationToken = default)
        {
            // Any exception from the factory propagates out of this await. Otherwise only the
            // deserialized body is returned.
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetMediaStartInformation200Response> localVarResponse = await GetMediaStartInformationWithHttpInfoAsync(partnerId, evidenceId, fileId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Retrieves information about how to start streaming audio or video files with the API. 
        /// The response can be used to create a direct stream URL by using the streamingSessionToken in the path. 
        /// The tokens returned for archived files and uploaded fragments are different. 
        /// When requesting an archived file, the response includes an envelope encryption key for decrypting the file client side.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner Id.</param>
        /// <param name="evidenceId">Evidence Id.</param>
        /// <param name="fileId">File Id.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetMediaStartInformation200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<GetMediaStartInformation200Response>> GetMediaStartInformationWithHttpInfoAsync(Guid partnerId, Guid evidenceId, Guid fileId, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Same query layout as the synchronous request, so both paths hit the same endpoint
            // shape.
            localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "partnerId", partnerId));
            localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "evidenceId", evidenceId));
            localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "fileId", fileId));

            // authentication (OAuth2) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Same rule as the synchronous path: no token means no Authorization header is
                // sent.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<GetMediaStartInformation200Response>("/media/fileStreamStartUris", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Same rule as the synchronous path. A null factory skips the check, and a non-null
            // result is thrown before the response is returned.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("GetMediaStartInformation", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

    }
}
