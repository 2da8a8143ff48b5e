using System;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;
#pragma warning disable CS1591

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi, IManageApiSync, IApiAccessor, IManageApiAsync
    {
        private bool _isDisposed;
        /// <summary>
        /// Starts as a factory that never produces an exception; every constructor replaces it with
        /// the default factory.
        /// </summary>
        private ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// with the default base path
        /// </summary>
        /// <returns></returns>
        public ManageApi() : this((string)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="basePath"> The base path </param>
        /// <returns></returns>
        public ManageApi(String basePath)
            : this(new Configuration { BasePath = basePath }) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="configuration">An instance of configuration</param>
        /// <returns></returns>
        public ManageApi(Configuration configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");

            // Values from GlobalConfiguration.Instance are merged with the given configuration, so
            // settings left unset here come from the global instance.
            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
            // The client built here is kept in ApiClient so Dispose can release it; the same
            // object serves both synchronous and asynchronous calls.
            ApiClient = new ApiClient(Configuration.BasePath);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a HttpClient
        /// </summary>
        /// <param name="client">An HttpClient</param>
        /// <param name="handler">Optional HttpClientHandler</param>
        /// <returns></returns>
        public ManageApi(HttpClient client, HttpClientHandler handler = null) 
            : this(client, (string)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a HttpClient and Configuration object
        /// </summary>
        /// <param name="client">An HttpClient</param>
        /// <param name="configuration">An instance of configuration</param>
        /// <param name="handler">Optional HttpClientHandler</param>
        /// <returns></returns>
        public ManageApi(HttpClient client, Configuration configuration, HttpClientHandler handler = null)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (client == null) throw new ArgumentNullException("client");

            Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
            // The passed HttpClient and optional handler go into a new ApiClient, which Dispose
            // later releases along with whatever it owns.
            ApiClient = new ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a HttpClient and a base path
        /// </summary>
        /// <param name="client">An HttpClient</param>
        /// <param name="basePath">The base path</param>
        /// <param name="handler">Optional HttpClientHandler</param>
        /// <returns></returns>
        public ManageApi(HttpClient client, String basePath, HttpClientHandler handler = null)
            : this(client, new Configuration { BasePath = basePath }, handler) { }

        /// <summary>
        /// Initializes a new ManageApi with the ISynchronousClient for the
        /// synchronous methods, the IAsynchronousClient for the asynchronous method,
        /// and the read configuration.
        ///
        /// This is most useful for unit testing, or for advanced users that want to
        /// completely customize how ManageApi works.
        ///
        /// If you just want to make simple modifications to how the client works,
        /// using one of the constructors that take a Configuration or HttpClient
        /// may be a better choice.
        /// </summary>
        /// <param name="client">An ISynchronousClient to use for synchronous methods.</param>
        /// <param name="asyncClient">An IAsynchronousClient to use for asynchronous methods.</param>
        /// <param name="configuration">The configuration to read configuration from.</param>
        /// <returns></returns>
        public ManageApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            // This constructor leaves ApiClient null, so Dispose releases nothing and the caller
            // keeps ownership of both clients.
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            // The configuration is used as given, without merging with the global instance as the
            // other constructors do.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }
        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup managed resources
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are harmless: after the first, the flag skips all cleanup.
            if (!this._isDisposed)
            {
                // Managed objects are touched only on the explicit Dispose path, not from a
                // finalizer.
                if (disposing)
                {
                    // cleanup managed resources
                    if (ApiClient != null)
                        ApiClient.Dispose();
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
                // A delegate with more than one target is rejected on read, not on assignment, so
                // a combined factory fails at the first call that checks it rather than where it
                // was set.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }
        /// <summary>
        /// Gets the API client. This is the default API client for making HTTP calls.
        /// </summary>
        /// <value>The API client.</value>
        public ApiClient ApiClient { get; set; }

        /// <summary>
        /// Gets the Asynchronous API client. This is the default API client for making HTTP calls.
        /// </summary>
        /// <value>The API client.</value>
        public IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// Gets the synchronous API client. This is the default API client for making HTTP calls.
        /// </summary>
        /// <value>The API client.</value>
        public ISynchronousClient Client { get; set; }

        /// <summary>
        /// Gets the base path for the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // Reads from Configuration, which may differ from the path the supplied clients use
            // when the interface-based constructor was called.
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Adds Evidence To Case Adds evidence to a case by retrieving the evidence and activity from Evidence Transfer.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier for an agency.</param>
        /// <param name="caseId">Unique identifier for a case.</param>
        /// <param name="addEvidenceToCaseRequest"> (optional)</param>
        /// <returns>AddEvidenceToCase200Response</returns>
        public AddEvidenceToCase200Response AddEvidenceToCase(Guid agencyId, Guid caseId, AddEvidenceToCaseRequest? addEvidenceToCaseRequest = null)
        {
            // Only the body is returned; status and headers are dropped. Use the WithHttpInfo
            // variant to see them.
            ApiResponse<AddEvidenceToCase200Response> localVarResponse = AddEvidenceToCaseWithHttpInfo(agencyId, caseId, addEvidenceToCaseRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Adds Evidence To Case Adds evidence to a case by retrieving the evidence and activity from Evidence Transfer.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier for an agency.</param>
        /// <param name="caseId">Unique identifier for a case.</param>
        /// <param name="addEvidenceToCaseRequest"> (optional)</param>
        /// <returns>ApiResponse of AddEvidenceToCase200Response</returns>
        public ApiResponse<AddEvidenceToCase200Response> AddEvidenceToCaseWithHttpInfo(Guid agencyId, Guid caseId, AddEvidenceToCaseRequest? addEvidenceToCaseRequest = null)
        {
            RequestOptions localVarRequestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", _contentType);

            string[] _accepts = new string[] {
                "application/json"
            };
            string _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", _accept);


            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", ClientUtils.ParameterToString(caseId)); // path parameter
            // The body may be null because the request argument is optional for this endpoint.
            localVarRequestOptions.Data = addEvidenceToCaseRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<AddEvidenceToCase200Response>("/v2/agencies/{agencyId}/cases/{caseId}/transfer", localVarRequestOptions, this.Configuration);

            // The factory decides whether a response is an error; when it returns null the
            // response is handed back as is, whatever its status.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("AddEvidenceToCase", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Adds Evidence To Folder Add evidence previously records in prepared cases to a folder.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="addEvidenceToFolderRequest"></param>
        /// <returns>V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        public V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response AddEvidenceToFolder(Guid agencyId, Guid caseId, Guid folderId, AddEvidenceToFolderRequest addEvidenceToFolderRequest)
        {
            // Only the deserialized body is returned; the WithHttpInfo variant exposes status and
            // headers.
            ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> localVarResponse = AddEvidenceToFolderWithHttpInfo(agencyId, caseId, folderId, addEvidenceToFolderRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Adds Evidence To Folder Add evidence previously records in prepared cases to a folder.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="folderId"></param>
        /// <param name="addEvidenceToFolderRequest"></param>
        /// <returns>ApiResponse of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response</returns>
        public ApiResponse<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response> AddEvidenceToFolderWithHttpInfo(Guid agencyId, Guid caseId, Guid folderId, AddEvidenceToFolderRequest addEvidenceToFolderRequest)
        {
            // verify the required parameter 'addEvidenceToFolderRequest' is set
            if (addEvidenceToFolderRequest == null)
                throw new ApiException(400, "Missing required parameter 'addEvidenceToFolderRequest' when calling ManageApi->AddEvidenceToFolder");

            RequestOptions localVarRequestOptions = new RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", _contentType);

            string[] _accepts = new string[] {
                "application/json"
            };
            string _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", _accept);


            // Each name must match a placeholder in the route template below; the order of adding
            // does not matter.
            localVarRequestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("folderId", ClientUtils.ParameterToString(folderId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", ClientUtils.ParameterToString(caseId)); // path parameter
            localVarRequestOptions.Data = addEvidenceToFolderRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersImportPost200Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders/{folderId}/import", localVarRequestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("AddEvidenceToFolder", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

    }
}
#pragma warning restore CS1591
