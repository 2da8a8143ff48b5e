using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class DiscoverApi : IDiscoverApiExtendedAsync, IDiscoverApiAsync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IDisposable, IDiscoverApi, IDiscoverApiSync
    {
        private bool _isDisposed;

        /// <summary>
        /// Gets or sets the API Client. If set, this will override the ApiClient from Configuration.
        /// </summary>
        public Norderio.Partner.Api.Client.Shared.ApiClient ApiClient { get; set; }

        /// <summary>
        /// Gets or sets an instance of the IAsynchronousClient
        /// </summary>
        /// <value>An instance of the IAsynchronousClient</value>
        public Norderio.Partner.Api.Client.Shared.IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// Gets or sets an instance of the ISynchronousClient
        /// </summary>
        /// <value>An instance of the ISynchronousClient</value>
        public Norderio.Partner.Api.Client.Shared.ISynchronousClient Client { get; set; }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // Reads the merged or supplied configuration, not ApiClient.BasePath. The two can
            // differ when the three-argument constructor is used.
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the IReadableConfiguration</value>
        public Norderio.Partner.Api.Client.Shared.IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Norderio.Partner.Api.Client.Shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                // Exceptions are produced by invoking the delegate and using a single return
                // value. With a multicast delegate only the last handler's result would be seen,
                // so the getter refuses rather than silently dropping the others.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Used to throw APIException's
        /// </summary>
        private Norderio.Partner.Api.Client.Shared.ExceptionFactory _exceptionFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="configuration">An instance of Configuration</param>
        /// <returns></returns>
        public DiscoverApi(Norderio.Partner.Api.Client.Shared.Configuration configuration)
        {
            // Seeded with a factory that never produces an exception, so the field is non-null
            // before any later line can throw. The line at the end of the constructor replaces it
            // with the default factory.
            _exceptionFactory = (name, response) => null;

            // Checked after the field is seeded, so a failed construction still leaves a
            // consistent object. The parameter name passed matches the argument for diagnostics.
            if (configuration == null) throw new ArgumentNullException("configuration");

            // The global configuration is the base, and the values given here are merged over it.
            // The merged object, not the argument, is what every request reads from Configuration.
            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                configuration
            );
            // Built from the merged BasePath, so a base path set only globally still takes effect.
            // This instance owns the client and disposes it in Dispose(bool).
            ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(Configuration.BasePath);
            // The same ApiClient serves both sync and async calls, so they share one HTTP
            // pipeline.
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public DiscoverApi(Norderio.Partner.Api.Client.Shared.ISynchronousClient client, Norderio.Partner.Api.Client.Shared.IAsynchronousClient asyncClient, Norderio.Partner.Api.Client.Shared.IReadableConfiguration configuration)
        {
            // Same seeding as the other constructors, so ExceptionFactory is never null even if an
            // argument check throws.
            _exceptionFactory = (name, response) => null;

            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            // The supplied clients are used as given. ApiClient stays null here, so Dispose never
            // disposes these caller-owned clients.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            // The configuration is stored without merging with GlobalConfiguration, unlike the
            // other constructors. Global defaults do not apply.
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            // Disposes managed resources, then tells the GC no finalizer work remains for this
            // object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// </summary>
        /// <returns></returns>
        public DiscoverApi() : this((string)null)
        {
        }

        /// <summary>
        /// Cleanup async handles if necessary
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless, because ApiClient is disposed at
            // most once.
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    // The null-conditional covers the constructor that leaves ApiClient unset.
                    ApiClient?.Dispose();
                }
            }
            // Set unconditionally, so even a Dispose(false) call marks the instance disposed
            // without releasing ApiClient.
            this._isDisposed = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient</param>
        /// <returns></returns>
        public DiscoverApi(System.Net.Http.HttpClient client, System.Net.Http.HttpClientHandler handler = null) : this(client, (string)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient</param>
        /// <returns></returns>
        public DiscoverApi(System.Net.Http.HttpClient client, Norderio.Partner.Api.Client.Shared.Configuration configuration, System.Net.Http.HttpClientHandler handler = null)
        {
            _exceptionFactory = (name, response) => null;

            // The configuration is validated before the client. The first null reported is
            // configuration when both are null.
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (client == null) throw new ArgumentNullException("client");

            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                configuration
            );
            // The caller's HttpClient and optional handler are wrapped. Whether ApiClient.Dispose
            // releases them depends on ApiClient, which is disposed in Dispose(bool).
            ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using base path
        /// </summary>
        /// <param name="basePath">The base path</param>
        /// <returns></returns>
        public DiscoverApi(String basePath)
        {
            _exceptionFactory = (name, response) => null;

            // A null basePath is passed into the merge, which leaves the global BasePath to decide
            // the final value. The parameterless constructor relies on this.
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(this.Configuration.BasePath);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using base path
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="basePath">The base path</param>
        /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient</param>
        /// <returns></returns>
        public DiscoverApi(System.Net.Http.HttpClient client, String basePath, System.Net.Http.HttpClientHandler handler = null)
        {
            _exceptionFactory = (name, response) => null;

            // Only the client is required. A null basePath falls back to the global configuration
            // through the merge.
            if (client == null) throw new ArgumentNullException("client");

            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Get Metadata information for an evidence file. Requires permissions: read on evidence metadata. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <returns>GetEvidence200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200Response GetEvidence(Guid agencyId, Guid evidenceId)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200Response> localVarResponse = GetEvidenceWithHttpInfo(agencyId, evidenceId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get Metadata information for an evidence file. Requires permissions: read on evidence metadata. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <returns>ApiResponse of GetEvidence200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200Response> GetEvidenceWithHttpInfo(Guid agencyId, Guid evidenceId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // GET requests carry no body, so no content types are offered.
            // SelectHeaderContentType's result decides whether a Content-Type header is sent.
            string[] _contentTypes = new string[0];
            // The service answers metadata requests with the JSON:API media type. That is what
            // Accept advertises here.
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Guids are turned into strings and substituted into the {agencyId}/{evidenceId}
            // placeholders of the path template below. The dictionary keys must match the
            // placeholder names exactly.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            // A bearer token is added only when one is configured. An Authorization header already
            // present in the options wins over the configured token.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200Response>("/v1/Agencies/{agencyId}/Evidence/{evidenceId}", localVarRequestOptions, this.Configuration);
            // The factory decides from the response whether the call failed. A null result means
            // success, and the response is returned as is.
            if (ExceptionFactory != null)
            {
                // The name passed identifies the operation in any exception the factory builds. It
                // must stay equal to the public method name.
                Exception exception = ExceptionFactory("GetEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get Metadata information for an evidence file. Requires permissions: read on evidence metadata. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of GetEvidence200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200Response> GetEvidenceAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context. This
            // keeps sync-over-async callers from deadlocking.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200Response> localVarResponse = await GetEvidenceWithHttpInfoAsync(agencyId, evidenceId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Get Metadata information for an evidence file. Requires permissions: read on evidence metadata. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of ApiResponse (GetEvidence200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200Response>> GetEvidenceWithHttpInfoAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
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
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200Response>("/v1/Agencies/{agencyId}/Evidence/{evidenceId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The same failure check as the sync path, applied after the awaited request.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Downloads the file associated with the media evidence. Requires permissions: read:file:originalOrProcessed. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="fileId">Agency-unique identifier for the media file.</param>
        /// <returns>FileParameter</returns>
        public Norderio.Partner.Api.Client.Shared.FileParameter GetEvidenceFile(Guid agencyId, Guid evidenceId, Guid fileId)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter> localVarResponse = GetEvidenceFileWithHttpInfo(agencyId, evidenceId, fileId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Downloads the file associated with the media evidence. Requires permissions: read:file:originalOrProcessed. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="fileId">Agency-unique identifier for the media file.</param>
        /// <returns>ApiResponse of FileParameter</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter> GetEvidenceFileWithHttpInfo(Guid agencyId, Guid evidenceId, Guid fileId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
            // The file endpoint returns raw bytes, so octet-stream is requested. The body is
            // surfaced as a FileParameter instead of parsed JSON.
            string[] _accepts = new string[] {
                "application/octet-stream"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // All three identifiers fill placeholders in the path. A file is addressed under both
            // its agency and its evidence item.
            localVarRequestOptions.PathParameters.Add("fileId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(fileId)); // path parameter

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Shared.FileParameter>("/v1/Agencies/{agencyId}/Evidence/{evidenceId}/Files/{fileId}", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetEvidenceFile", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Downloads the file associated with the media evidence. Requires permissions: read:file:originalOrProcessed. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="fileId">Agency-unique identifier for the media file.</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of FileParameter</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.FileParameter> GetEvidenceFileAsync(Guid agencyId, Guid evidenceId, Guid fileId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter> localVarResponse = await GetEvidenceFileWithHttpInfoAsync(agencyId, evidenceId, fileId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Downloads the file associated with the media evidence. Requires permissions: read:file:originalOrProcessed. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="fileId">Agency-unique identifier for the media file.</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of ApiResponse (FileParameter)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter>> GetEvidenceFileWithHttpInfoAsync(Guid agencyId, Guid evidenceId, Guid fileId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
            string[] _accepts = new string[] {
                "application/octet-stream"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            localVarRequestOptions.PathParameters.Add("fileId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(fileId)); // path parameter

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Shared.FileParameter>("/v1/Agencies/{agencyId}/Evidence/{evidenceId}/Files/{fileId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetEvidenceFile", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Query instances of media evidence. Requires permissions that allow for either: group-level evidence (evidence from within the requesting user&#39;s responsible groups) - read:${MEDIA_FILE_TYPE}:group; or all evidence within the agency - read:${MEDIA_FILE_TYPE}:agency where ${MEDIA_FILE_TYPE} is an enum of either \&quot;audio\&quot;, \&quot;image\&quot;, or \&quot;video\&quot;. Please note the &#x60;name&#x60; field has been deprecated and will be removed in the next version, please use &#x60;title&#x60; instead.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="externalId">The external id associated with the evidence file. (optional)</param>
        /// <param name="title">The title for the media file. (optional)</param>
        /// <param name="ownerId">The owner&#39;s Norderio identifier. (optional)</param>
        /// <param name="uploadedById">The Norderio identifier of the user who uploaded the evidence. (optional)</param>
        /// <param name="secondaryOwnerId">The user&#39;s identifier of a user with an ownership relationship. (optional)</param>
        /// <param name="secondaryUploadedById">The user&#39;s identifier of a user that was part of an upload. (optional)</param>
        /// <param name="tag">Query to filter evidence who has a tag associated. Search string is case-insensitive. (optional)</param>
        /// <param name="filter">RSQL query for filtering the results. This query is not case-sensitive. See [General Search Guidelines](#section/General-Search-Guidelines) and [Evidence Filters](#section/Evidence-Filters). (optional)</param>
        /// <param name="categoryName">Query evidence based on the name of the evidence category. This query is not case-sensitive. Allowed characters: a-z 0-9 - &#x27; ( ) &amp; (optional)</param>
        /// <param name="fileType">The file type associated with the media asset. Valid values are &#39;VIDEO&#39;, &#39;AUDIO&#39;, &#39;IMAGE&#39;, &#39;OTHER&#39;. (optional)</param>
        /// <param name="status">Query to filter evidence based on its status (e.g. assigned, pending, uploaded, or deleted). (optional)</param>
        /// <param name="flagged">Query whether to return Flagged Evidence and sensitive Evidence. This is an optional boolean true/false query. If not included results WILL NOT include Flagged and sensitive Evidence. (optional)</param>
        /// <param name="recordedByGroupId">The identifier of the group that was responsible at the time the media was recorded. (optional)</param>
        /// <param name="caseId">The identifier of the case that evidence has been associated with. (optional)</param>
        /// <param name="folderId">The identifier of the folder. (optional)</param>
        /// <param name="recordedOn">Query evidence by date of recording. (optional)</param>
        /// <param name="uploadedOn">Query evidence by date of upload. (optional)</param>
        /// <param name="modifiedOn">Query evidence by date of modification. (optional)</param>
        /// <param name="deletionTime">Query evidence by deletion date. (optional)</param>
        /// <param name="facets">Requests the relative breakdown or percentage of uploaded evidence by the facet provided. This feature is not meant for an exhaustive breakdown of cardinal values and only supports enumerated values. Allowed Values - MediaType, Status, RecordedByUserGroup (optional)</param>
        /// <param name="sort">Comma separated list of fields to sort on. Allowed characters: a-z A-Z - (optional)</param>
        /// <param name="limit">Set the maximum number of items to return. (optional)</param>
        /// <param name="offset">Provide an offset in the data you are requesting. (optional)</param>
        /// <returns>ListEvidence200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200Response ListEvidence(Guid agencyId, string externalId = null, string title = null, string ownerId = null, string uploadedById = null, string secondaryOwnerId = null, string secondaryUploadedById = null, string tag = null, string filter = null, string categoryName = null, string fileType = null, string status = null, string flagged = null, string recordedByGroupId = null, string caseId = null, string folderId = null, string recordedOn = null, string uploadedOn = null, string modifiedOn = null, string deletionTime = null, string facets = null, string sort = null, int? limit = null, int? offset = null)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200Response> localVarResponse = ListEvidenceWithHttpInfo(agencyId, externalId, title, ownerId, uploadedById, secondaryOwnerId, secondaryUploadedById, tag, filter, categoryName, fileType, status, flagged, recordedByGroupId, caseId, folderId, recordedOn, uploadedOn, modifiedOn, deletionTime, facets, sort, limit, offset);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Query instances of media evidence. Requires permissions that allow for either: group-level evidence (evidence from within the requesting user&#39;s responsible groups) - read:${MEDIA_FILE_TYPE}:group; or all evidence within the agency - read:${MEDIA_FILE_TYPE}:agency where ${MEDIA_FILE_TYPE} is an enum of either \&quot;audio\&quot;, \&quot;image\&quot;, or \&quot;video\&quot;. Please note the &#x60;name&#x60; field has been deprecated and will be removed in the next version, please use &#x60;title&#x60; instead.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="externalId">The external id associated with the evidence file. (optional)</param>
        /// <param name="title">The title for the media file. (optional)</param>
        /// <param name="ownerId">The owner&#39;s Norderio identifier. (optional)</param>
        /// <param name="uploadedById">The Norderio identifier of the user who uploaded the evidence. (optional)</param>
        /// <param name="secondaryOwnerId">The user&#39;s identifier of a user with an ownership relationship. (optional)</param>
        /// <param name="secondaryUploadedById">The user&#39;s identifier of a user that was part of an upload. (optional)</param>
        /// <param name="tag">Query to filter evidence who has a tag associated. Search string is case-insensitive. (optional)</param>
        /// <param name="filter">RSQL query for filtering the results. This query is not case-sensitive. See [General Search Guidelines](#section/General-Search-Guidelines) and [Evidence Filters](#section/Evidence-Filters). (optional)</param>
        /// <param name="categoryName">Query evidence based on the name of the evidence category. This query is not case-sensitive. Allowed characters: a-z 0-9 - &#x27; ( ) &amp; (optional)</param>
        /// <param name="fileType">The file type associated with the media asset. Valid values are &#39;VIDEO&#39;, &#39;AUDIO&#39;, &#39;IMAGE&#39;, &#39;OTHER&#39;. (optional)</param>
        /// <param name="status">Query to filter evidence based on its status (e.g. assigned, pending, uploaded, or deleted). (optional)</param>
        /// <param name="flagged">Query whether to return Flagged Evidence and sensitive Evidence. This is an optional boolean true/false query. If not included results WILL NOT include Flagged and sensitive Evidence. (optional)</param>
        /// <param name="recordedByGroupId">The identifier of the group that was responsible at the time the media was recorded. (optional)</param>
        /// <param name="caseId">The identifier of the case that evidence has been associated with. (optional)</param>
        /// <param name="folderId">The identifier of the folder. (optional)</param>
        /// <param name="recordedOn">Query evidence by date of recording. (optional)</param>
        /// <param name="uploadedOn">Query evidence by date of upload. (optional)</param>
        /// <param name="modifiedOn">Query evidence by date of modification. (optional)</param>
        /// <param name="deletionTime">Query evidence by deletion date. (optional)</param>
        /// <param name="facets">Requests the relative breakdown or percentage of uploaded evidence by the facet provided. This feature is not meant for an exhaustive breakdown of cardinal values and only supports enumerated values. Allowed Values - MediaType, Status, RecordedByUserGroup (optional)</param>
        /// <param name="sort">Comma separated list of fields to sort on. Allowed characters: a-z A-Z - (optional)</param>
        /// <param name="limit">Set the maximum number of items to return. (optional)</param>
        /// <param name="offset">Provide an offset in the data you are requesting. (optional)</param>
        /// <returns>ApiResponse of ListEvidence200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200Response> ListEvidenceWithHttpInfo(Guid agencyId, string externalId = null, string title = null, string ownerId = null, string uploadedById = null, string secondaryOwnerId = null, string secondaryUploadedById = null, string tag = null, string filter = null, string categoryName = null, string fileType = null, string status = null, string flagged = null, string recordedByGroupId = null, string caseId = null, string folderId = null, string recordedOn = null, string uploadedOn = null, string modifiedOn = null, string deletionTime = null, string facets = null, string sort = null, int? limit = null, int? offset = null)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);
            // agencyId is the only required input. Every other filter below is sent only when
            // non-null.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter

            // Null means "no filter" and adds no query parameter. An empty string is still sent as
            // an empty value.
            if (externalId != null)
            {
                // The empty collection format passes the single string through as one query value.
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "externalId", externalId));
            }
            if (title != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "title", title));
            }
            if (ownerId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "ownerId", ownerId));
            }
            if (uploadedById != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "uploadedById", uploadedById));
            }
            if (secondaryOwnerId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "secondaryOwnerId", secondaryOwnerId));
            }
            if (secondaryUploadedById != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "secondaryUploadedById", secondaryUploadedById));
            }
            if (tag != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "tag", tag));
            }
            if (filter != null)
            {
                // The RSQL expression goes as a single parameter value. Its own syntax is passed
                // through unchanged for the server to parse.
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "filter", filter));
            }
            if (categoryName != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "categoryName", categoryName));
            }
            if (fileType != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "fileType", fileType));
            }
            if (status != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "status", status));
            }
            if (flagged != null)
            {
                // flagged is a string, not a bool. Leaving it null omits the parameter, and per
                // the description that excludes flagged and sensitive evidence.
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "flagged", flagged));
            }
            if (recordedByGroupId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "recordedByGroupId", recordedByGroupId));
            }
            if (caseId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "caseId", caseId));
            }
            if (folderId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "folderId", folderId));
            }
            if (recordedOn != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "recordedOn", recordedOn));
            }
            if (uploadedOn != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "uploadedOn", uploadedOn));
            }
            if (modifiedOn != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "modifiedOn", modifiedOn));
            }
            if (deletionTime != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "deletionTime", deletionTime));
            }
            if (facets != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "facets", facets));
            }
            if (sort != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "sort", sort));
            }
            if (limit != null)
            {
                // limit and offset are sent only when given, so leaving both null lets the server
                // apply its own paging defaults. For example, limit 50 with offset 100 asks for
                // items 101 to 150.
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            if (offset != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200Response>("/v1/Agencies/{agencyId}/Evidence", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Query instances of media evidence. Requires permissions that allow for either: group-level evidence (evidence from within the requesting user&#39;s responsible groups) - read:${MEDIA_FILE_TYPE}:group; or all evidence within the agency - read:${MEDIA_FILE_TYPE}:agency where ${MEDIA_FILE_TYPE} is an enum of either \&quot;audio\&quot;, \&quot;image\&quot;, or \&quot;video\&quot;. Please note the &#x60;name&#x60; field has been deprecated and will be removed in the next version, please use &#x60;title&#x60; instead.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="externalId">The external id associated with the evidence file. (optional)</param>
        /// <param name="title">The title for the media file. (optional)</param>
        /// <param name="ownerId">The owner&#39;s Norderio identifier. (optional)</param>
        /// <param name="uploadedById">The Norderio identifier of the user who uploaded the evidence. (optional)</param>
        /// <param name="secondaryOwnerId">The user&#39;s identifier of a user with an ownership relationship. (optional)</param>
        /// <param name="secondaryUploadedById">The user&#39;s identifier of a user that was part of an upload. (optional)</param>
        /// <param name="tag">Query to filter evidence who has a tag associated. Search string is case-insensitive. (optional)</param>
        /// <param name="filter">RSQL query for filtering the results. This query is not case-sensitive. See [General Search Guidelines](#section/General-Search-Guidelines) and [Evidence Filters](#section/Evidence-Filters). (optional)</param>
        /// <param name="categoryName">Query evidence based on the name of the evidence category. This query is not case-sensitive. Allowed characters: a-z 0-9 - &#x27; ( ) &amp; (optional)</param>
        /// <param name="fileType">The file type associated with the media asset. Valid values are &#39;VIDEO&#39;, &#39;AUDIO&#39;, &#39;IMAGE&#39;, &#39;OTHER&#39;. (optional)</param>
        /// <param name="status">Query to filter evidence based on its status (e.g. assigned, pending, uploaded, or deleted). (optional)</param>
        /// <param name="flagged">Query whether to return Flagged Evidence and sensitive Evidence. This is an optional boolean true/false query. If not included results WILL NOT include Flagged and sensitive Evidence. (optional)</param>
        /// <param name="recordedByGroupId">The identifier of the group that was responsible at the time the media was recorded. (optional)</param>
        /// <param name="caseId">The identifier of the case that evidence has been associated with. (optional)</param>
        /// <param name="folderId">The identifier of the folder. (optional)</param>
        /// <param name="recordedOn">Query evidence by date of recording. (optional)</param>
        /// <param name="uploadedOn">Query evidence by date of upload. (optional)</param>
        /// <param name="modifiedOn">Query evidence by date of modification. (optional)</param>
        /// <param name="deletionTime">Query evidence by deletion date. (optional)</param>
        /// <param name="facets">Requests the relative breakdown or percentage of uploaded evidence by the facet provided. This feature is not meant for an exhaustive breakdown of cardinal values and only supports enumerated values. Allowed Values - MediaType, Status, RecordedByUserGroup (optional)</param>
        /// <param name="sort">Comma separated list of fields to sort on. Allowed characters: a-z A-Z - (optional)</param>
        /// <param name="limit">Set the maximum number of items to return. (optional)</param>
        /// <param name="offset">Provide an offset in the data you are requesting. (optional)</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of ListEvidence200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200Response> ListEvidenceAsync(Guid agencyId, string externalId = null, string title = null, string ownerId = null, string uploadedById = null, string secondaryOwnerId = null, string secondaryUploadedById = null, string tag = null, string filter = null, string categoryName = null, string fileType = null, string status = null, string flagged = null, string recordedByGroupId = null, string caseId = null, string folderId = null, string recordedOn = null, string uploadedOn = null, string modifiedOn = null, string deletionTime = null, string facets = null, string sort = null, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200Response> localVarResponse = await ListEvidenceWithHttpInfoAsync(agencyId, externalId, title, ownerId, uploadedById, secondaryOwnerId, secondaryUploadedById, tag, filter, categoryName, fileType, status, flagged, recordedByGroupId, caseId, folderId, recordedOn, uploadedOn, modifiedOn, deletionTime, facets, sort, limit, offset, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Query instances of media evidence. Requires permissions that allow for either: group-level evidence (evidence from within the requesting user&#39;s responsible groups) - read:${MEDIA_FILE_TYPE}:group; or all evidence within the agency - read:${MEDIA_FILE_TYPE}:agency where ${MEDIA_FILE_TYPE} is an enum of either \&quot;audio\&quot;, \&quot;image\&quot;, or \&quot;video\&quot;. Please note the &#x60;name&#x60; field has been deprecated and will be removed in the next version, please use &#x60;title&#x60; instead.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="externalId">The external id associated with the evidence file. (optional)</param>
        /// <param name="title">The title for the media file. (optional)</param>
        /// <param name="ownerId">The owner&#39;s Norderio identifier. (optional)</param>
        /// <param name="uploadedById">The Norderio identifier of the user who uploaded the evidence. (optional)</param>
        /// <param name="secondaryOwnerId">The user&#39;s identifier of a user with an ownership relationship. (optional)</param>
        /// <param name="secondaryUploadedById">The user&#39;s identifier of a user that was part of an upload. (optional)</param>
        /// <param name="tag">Query to filter evidence who has a tag associated. Search string is case-insensitive. (optional)</param>
        /// <param name="filter">RSQL query for filtering the results. This query is not case-sensitive. See [General Search Guidelines](#section/General-Search-Guidelines) and [Evidence Filters](#section/Evidence-Filters). (optional)</param>
        /// <param name="categoryName">Query evidence based on the name of the evidence category. This query is not case-sensitive. Allowed characters: a-z 0-9 - &#x27; ( ) &amp; (optional)</param>
        /// <param name="fileType">The file type associated with the media asset. Valid values are &#39;VIDEO&#39;, &#39;AUDIO&#39;, &#39;IMAGE&#39;, &#39;OTHER&#39;. (optional)</param>
        /// <param name="status">Query to filter evidence based on its status (e.g. assigned, pending, uploaded, or deleted). (optional)</param>
        /// <param name="flagged">Query whether to return Flagged Evidence and sensitive Evidence. This is an optional boolean true/false query. If not included results WILL NOT include Flagged and sensitive Evidence. (optional)</param>
        /// <param name="recordedByGroupId">The identifier of the group that was responsible at the time the media was recorded. (optional)</param>
        /// <param name="caseId">The identifier of the case that evidence has been associated with. (optional)</param>
        /// <param name="folderId">The identifier of the folder. (optional)</param>
        /// <param name="recordedOn">Query evidence by date of recording. (optional)</param>
        /// <param name="uploadedOn">Query evidence by date of upload. (optional)</param>
        /// <param name="modifiedOn">Query evidence by date of modification. (optional)</param>
        /// <param name="deletionTime">Query evidence by deletion date. (optional)</param>
        /// <param name="facets">Requests the relative breakdown or percentage of uploaded evidence by the facet provided. This feature is not meant for an exhaustive breakdown of cardinal values and only supports enumerated values. Allowed Values - MediaType, Status, RecordedByUserGroup (optional)</param>
        /// <param name="sort">Comma separated list of fields to sort on. Allowed characters: a-z A-Z - (optional)</param>
        /// <param name="limit">Set the maximum number of items to return. (optional)</param>
        /// <param name="offset">Provide an offset in the data you are requesting. (optional)</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of ApiResponse (ListEvidence200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200Response>> ListEvidenceWithHttpInfoAsync(Guid agencyId, string externalId = null, string title = null, string ownerId = null, string uploadedById = null, string secondaryOwnerId = null, string secondaryUploadedById = null, string tag = null, string filter = null, string categoryName = null, string fileType = null, string status = null, string flagged = null, string recordedByGroupId = null, string caseId = null, string folderId = null, string recordedOn = null, string uploadedOn = null, string modifiedOn = null, string deletionTime = null, string facets = null, string sort = null, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);
            // The same parameter building as the sync ListEvidence path. The two must stay in step
            // so both variants send identical queries.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter

            if (externalId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "externalId", externalId));
            }
            if (title != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "title", title));
            }
            if (ownerId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "ownerId", ownerId));
            }
            if (uploadedById != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "uploadedById", uploadedById));
            }
            if (secondaryOwnerId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "secondaryOwnerId", secondaryOwnerId));
            }
            if (secondaryUploadedById != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "secondaryUploadedById", secondaryUploadedById));
            }
            if (tag != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "tag", tag));
            }
            if (filter != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "filter", filter));
            }
            if (categoryName != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "categoryName", categoryName));
            }
            if (fileType != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "fileType", fileType));
            }
            if (status != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "status", status));
            }
            if (flagged != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "flagged", flagged));
            }
            if (recordedByGroupId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "recordedByGroupId", recordedByGroupId));
            }
            if (caseId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "caseId", caseId));
            }
            if (folderId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "folderId", folderId));
            }
            if (recordedOn != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "recordedOn", recordedOn));
            }
            if (uploadedOn != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "uploadedOn", uploadedOn));
            }
            if (modifiedOn != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "modifiedOn", modifiedOn));
            }
            if (deletionTime != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "deletionTime", deletionTime));
            }
            if (facets != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "facets", facets));
            }
            if (sort != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "sort", sort));
            }
            if (limit != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            if (offset != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Evidence.Model.ListEvidence200Response>("/v1/Agencies/{agencyId}/Evidence", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get the redacted audit pdf for the evidence. Requires permissions: read:audit:original. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <returns>FileParameter</returns>
        public Norderio.Partner.Api.Client.Shared.FileParameter V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGet(Guid agencyId, Guid evidenceId)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGetWithHttpInfo(agencyId, evidenceId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get the redacted audit pdf for the evidence. Requires permissions: read:audit:original. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <returns>ApiResponse of FileParameter</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter> V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGetWithHttpInfo(Guid agencyId, Guid evidenceId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
            // The audit PDF is requested as octet-stream and returned as a FileParameter, not a
            // parsed document.
            string[] _accepts = new string[] {
                "application/octet-stream"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Shared.FileParameter>("/v1/Agencies/{agencyId}/Evidence/{evidenceId}/AuditPdf", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                // The long generated name is what the exception factory receives. Renaming the
                // method without changing this string would desynchronize error reporting.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGet", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get the redacted audit pdf for the evidence. Requires permissions: read:audit:original. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of FileParameter</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.FileParameter> V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGetAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGetWithHttpInfoAsync(agencyId, evidenceId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Get the redacted audit pdf for the evidence. Requires permissions: read:audit:original. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of ApiResponse (FileParameter)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Shared.FileParameter>> V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
            string[] _accepts = new string[] {
                "application/octet-stream"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Shared.FileParameter>("/v1/Agencies/{agencyId}/Evidence/{evidenceId}/AuditPdf", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAuditPdfGet", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get metadata for an evidence file. Requires permissions: read on evidence metadata.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="selectedFields">List of fields to include in the response. If not specified, all fields will be returned. When specified, only the requested fields will be included. Example: selectedFields&#x3D;objectType,seconds,radarValue (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet(Guid agencyId, Guid evidenceId, List<string> selectedFields = null)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGetWithHttpInfo(agencyId, evidenceId, selectedFields);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get metadata for an evidence file. Requires permissions: read on evidence metadata.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="selectedFields">List of fields to include in the response. If not specified, all fields will be returned. When specified, only the requested fields will be included. Example: selectedFields&#x3D;objectType,seconds,radarValue (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGetWithHttpInfo(Guid agencyId, Guid evidenceId, List<string> selectedFields = null)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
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
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // A null list omits the parameter, and the server then returns all fields. An empty
            // list is still passed to ParameterToMultiMap.
            if (selectedFields != null)
            {
                // The "multi" format repeats the key once per element. For example, ["a","b"]
                // becomes selectedFields=a&selectedFields=b rather than one comma-joined value.
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("multi", "selectedFields", selectedFields));
            }

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response>("/v1/Agencies/{agencyId}/Evidence/{evidenceId}/VideoOverlayMetadata/Timeseries", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get metadata for an evidence file. Requires permissions: read on evidence metadata.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="selectedFields">List of fields to include in the response. If not specified, all fields will be returned. When specified, only the requested fields will be included. Example: selectedFields&#x3D;objectType,seconds,radarValue (optional)</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGetAsync(Guid agencyId, Guid evidenceId, List<string> selectedFields = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGetWithHttpInfoAsync(agencyId, evidenceId, selectedFields, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Get metadata for an evidence file. Requires permissions: read on evidence metadata.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique Norderio identifier for the agency.</param>
        /// <param name="evidenceId">Agency-unique identifier for the media file.</param>
        /// <param name="selectedFields">List of fields to include in the response. If not specified, all fields will be returned. When specified, only the requested fields will be included. Example: selectedFields&#x3D;objectType,seconds,radarValue (optional)</param>
        /// <param name="cancellationToken">Cancellation token for async requests.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, List<string> selectedFields = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[0];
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
            localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // Same selectedFields handling as the sync variant, so both send the same query.
            if (selectedFields != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("multi", "selectedFields", selectedFields));
            }

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response>("/v1/Agencies/{agencyId}/Evidence/{evidenceId}/VideoOverlayMetadata/Timeseries", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Download an evidence file into a stream
        /// </summary>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="fileId">Internal id which uniquely identifies the file associated with the evidence</param>
        /// <param name="outputStream">Stream that receives the file content</param>
        /// <param name="progress">Receives the fraction (0 to 1) of the file written so far, when the size is known</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of string: the file name the service gives</returns>
        public async System.Threading.Tasks.Task<string> DownloadEvidenceFileAsync(Guid agencyId, Guid evidenceId, Guid fileId, System.IO.Stream outputStream, IProgress<double> progress, System.Threading.CancellationToken cancellationToken = default)
        {
            if (outputStream == null) throw new ArgumentNullException(nameof(outputStream));

            var response = await GetEvidenceFileWithHttpInfoAsync(agencyId, evidenceId, fileId, cancellationToken).ConfigureAwait(false);
            long length = response.Headers != null && response.Headers.TryGetValue("Content-Length", out var contentLength) && long.TryParse(contentLength, out var parsed) ? parsed : 0;

            await using (var content = response.Data.Content)
            {
                var buffer = new byte[81920];
                long written = 0;
                int read;
                while ((read = await content.ReadAsync(buffer, cancellationToken).ConfigureAwait(false)) > 0)
                {
                    await outputStream.WriteAsync(buffer.AsMemory(0, read), cancellationToken).ConfigureAwait(false);
                    written += read;
                    if (length > 0)
                        progress?.Report((double)written / length);
                }
            }

            return response.Data.Name;
        }

        /// <summary>
        /// Returns true only when the service explicitly reports the caller as authorized. Every
        /// exception, including cancellation through the token, HTTP failures and JSON parse
        /// errors, ends in false. Callers therefore cannot tell a denial from a failed request.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CheckDownloadPermissionAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default)
        {
            try
            {
                var uriBuilder = new UriBuilder(new Uri(new Uri(ApiClient.BasePath), "permission-check-path"));
                // Setting Query replaces any query string BasePath may carry. Guid.ToString() uses
                // the hyphenated "D" format, so no escaping is needed.
                uriBuilder.Query = $"evidenceId={evidenceId}&agencyId={agencyId}";
                // This call goes straight through ApiClient.HttpClient. It bypasses
                // RequestOptions, so the bearer token from Configuration is set on the request here
                // and no Accept header is added. It also reads ApiClient, which the constructor taking
                // ISynchronousClient/IAsynchronousClient never sets. With that constructor the
                // null dereference is caught and the method returns false.
                using var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, uriBuilder.Uri);
                if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
                {
                    request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", this.Configuration.AccessToken);
                }
                using var httpResponse = await ApiClient.HttpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
                httpResponse.EnsureSuccessStatusCode();
                var response = await httpResponse.Content.ReadFromJsonAsync<System.Text.Json.Nodes.JsonObject>(cancellationToken: cancellationToken).ConfigureAwait(false);
                // Each null-conditional step lets a missing key yield null instead of throwing.
                // AsObject still throws if the final node exists but is not a JSON object.
                var accessResult = response?["key1"]?["key2"]?["key3"]?["key4"]?["key5"]?.AsObject();
                // Any missing level in the chain above leaves accessResult null, and dereferencing
                // it throws. The catch below turns that into false, so a missing or differently
                // shaped body always reads as not permitted. Only the exact, case-sensitive string
                // "Authorized" yields true.
                return (accessResult.TryGetPropertyValue("x-metadata-access-result", out var value) ? value.GetValue<string>() : string.Empty) == "Authorized";
            }
            catch (Exception)
            {
                // Swallowing every exception keeps this a plain yes/no check for callers.
                return false;
            }
        }
    }
}
