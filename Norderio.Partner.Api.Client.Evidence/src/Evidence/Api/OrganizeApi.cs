using System;
using System.Net;
using System.Net.Http;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;


using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi
    {
        private bool _isDisposed;
        /// <summary>
        /// The field starts as a factory that always returns null, so no exception is raised. Each
        /// constructor replaces it with the default factory, and assigning null through the setter
        /// turns off the check at the call sites.
        /// </summary>
        private Shared.ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizeApi"/> class
        /// using Configuration object
        /// </summary>
        /// <returns></returns>
        public OrganizeApi() : this((string)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizeApi"/> class
        /// using Configuration.Default
        /// </summary>
        /// <param name="basePath">The base path.</param>
        /// <returns></returns>
        public OrganizeApi(String basePath)
        {
            // Values from the global configuration are merged with one that carries only the base
            // path. A null base path then leaves whatever the global or default configuration
            // supplies.
            Configuration = Shared.Configuration.MergeConfigurations(
                Shared.GlobalConfiguration.Instance,
                new Shared.Configuration { BasePath = basePath }
            );
            // The synchronous and asynchronous paths share one ApiClient instance. Disposing this
            // object disposes that client once, which ends both paths.
            ApiClient = new Shared.ApiClient(Configuration.BasePath);
            AsynchronousClient = ApiClient;
            this.Client = ApiClient;
            ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizeApi"/> class
        /// using a Configuration object
        /// </summary>
        /// <param name="configuration">An instance of Configuration</param>
        /// <returns></returns>
        public OrganizeApi(Shared.Configuration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            Configuration = Shared.Configuration.MergeConfigurations(
                Shared.GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new Shared.ApiClient(Configuration.BasePath);
            AsynchronousClient = ApiClient;
            ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
            this.Client = ApiClient;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizeApi"/> class
        /// using HttpClient
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public OrganizeApi(HttpClient client, HttpClientHandler handler = null) : this(client, (string)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizeApi"/> class
        /// using HttpClient
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="basePath">The base path.</param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public OrganizeApi(HttpClient client, String basePath, HttpClientHandler handler = null)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));

            Configuration = Shared.Configuration.MergeConfigurations(
                Shared.GlobalConfiguration.Instance,
                new Shared.Configuration { BasePath = basePath }
            );
            // The caller-supplied HttpClient is passed into ApiClient, and Dispose later calls
            // ApiClient.Dispose.
            ApiClient = new Shared.ApiClient(client, Configuration.BasePath, handler);
            AsynchronousClient = ApiClient;
            ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
            this.Client = ApiClient;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizeApi"/> class
        /// using HttpClient
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="configuration">An instance of Configuration</param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public OrganizeApi(HttpClient client, Shared.Configuration configuration, HttpClientHandler handler = null)
        {
            // Both arguments are checked before the merge, so a null argument throws before any
            // client is built.
            if (configuration == null) throw new ArgumentNullException(nameof(configuration));
            if (client == null) throw new ArgumentNullException(nameof(client));

            Configuration = Shared.Configuration.MergeConfigurations(
                Shared.GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new Shared.ApiClient(client, Configuration.BasePath, handler);
            AsynchronousClient = ApiClient;
            ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
            this.Client = ApiClient;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizeApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public OrganizeApi(Shared.ISynchronousClient client, Shared.IAsynchronousClient asyncClient, Shared.IReadableConfiguration configuration)
        {
            // This constructor keeps the injected clients and configuration as they are, with no
            // merge with the global configuration. ApiClient stays null, so Dispose has nothing to
            // release, and the caller keeps ownership of both clients.
            if (client == null) throw new ArgumentNullException(nameof(client));
            if (asyncClient == null) throw new ArgumentNullException(nameof(asyncClient));
            if (configuration == null) throw new ArgumentNullException(nameof(configuration));

            this.Client = client;
            this.AsynchronousClient = asyncClient;
            this.Configuration = configuration;
            this.ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // There is no finalizer in this class, but SuppressFinalize keeps the standard pattern
            // in place for derived classes that add one.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless, because the client is disposed only
            // on the first call with disposing true. The flag is set even when disposing is false,
            // so a later Dispose(true) will not release ApiClient.
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    // Cleanup managed resources
                    ApiClient?.Dispose();
                }
            }
            this._isDisposed = true;
        }

        /// <summary>
        /// Gets the API client.
        /// </summary>
        /// <value>An instance of the ApiClient</value>
        public Shared.ApiClient ApiClient { get; set; }
        /// <summary>
        /// Gets the AsynchronousClient
        /// </summary>
        /// <value>An synchronous IAsynchronousClient</value>
        public Norderio.Partner.Api.Client.Shared.IAsynchronousClient AsynchronousClient { get; set; }
        /// <summary>
        /// Gets the SynchronousClien
        /// </summary>
        /// <value>An synchronous ISynchronousClient</value>
        public Norderio.Partner.Api.Client.Shared.ISynchronousClient Client { get; set; }
        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // This reads the merged configuration, so it may return the global base path instead
            // of the one given to the constructor.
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
                // Reading the factory throws when the delegate holds more than one target, because
                // a multicast delegate returns only its last target's result. A combined factory
                // could then have an earlier handler produce an exception that is silently
                // dropped. Every call site reads this property, so one bad assignment makes each
                // API call fail with InvalidOperationException.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Adds tags to an evidence item
        /// </summary>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <returns>AddEvidenceTagsRequest</returns>
        public AddEvidenceTagsRequest AddEvidenceTags(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = null)
        {
            // Only the deserialized body is returned, and status and headers are discarded. A
            // failure is surfaced only when ExceptionFactory returns an exception for the
            // response.
            ApiResponse<AddEvidenceTagsRequest> localVarResponse = AddEvidenceTagsWithHttpInfo(agencyId, evidenceId, addEvidenceTagsRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Adds tags to an evidence item
        /// </summary>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="addEvidenceTagsRequest"> (optional)</param>
        /// <returns>ApiResponse of AddEvidenceTagsRequest</returns>
        public ApiResponse<AddEvidenceTagsRequest> AddEvidenceTagsWithHttpInfo(Guid agencyId, Guid evidenceId, AddEvidenceTagsRequest addEvidenceTagsRequest = null)
        {
            RequestOptions requestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            // Either content type may be null, and then the header is not added. The client
            // decides how the body is serialized.
            string _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            String _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);

            // The keys must match the placeholders in the route template exactly, or the
            // placeholders are left unreplaced in the request path.
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("evidenceId", ClientUtils.ParameterToString(evidenceId)); // path parameter
            // A null request is allowed and is sent as-is. Whether a body is written then depends
            // on the client.
            requestOptions.Data = addEvidenceTagsRequest;

            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // A caller-supplied Authorization header is never overwritten here. With an empty
                // or null token the request goes out without one, and the server decides whether
                // to reject it.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // make the HTTP request

            var localVarResponse = this.Client.Post<AddEvidenceTagsRequest>("/v2/{agencyId}/evidence/evidence/{evidenceId}", requestOptions, this.Configuration);
            // The response is handed to the factory before it is returned, so error statuses
            // surface as exceptions only through this hook. With a null factory, every response
            // comes back as-is, including failures.
            if (ExceptionFactory != null)
            {
                // The name "AddEvidenceTags" passed here lets the factory build messages that
                // identify the operation. The async variant passes the same name, so their errors
                // read identically.
                Exception _exception = ExceptionFactory("AddEvidenceTags", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Add an asset to check list for hydrated Video
        /// This endpoint  Add an asset to check list for hydrated Video.
        /// </summary>
        /// <exception cref="ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="hydrateEvidenceRequest"> (optional)</param>
        /// <returns></returns>
        public void HydrateEvidence(Guid agencyId, HydrateEvidenceRequest hydrateEvidenceRequest = null)
        {
            // The response is discarded, so a failure is reported only as an exception thrown by
            // the WithHttpInfo call.
            HydrateEvidenceWithHttpInfo(agencyId, hydrateEvidenceRequest);
        }
    }
}
