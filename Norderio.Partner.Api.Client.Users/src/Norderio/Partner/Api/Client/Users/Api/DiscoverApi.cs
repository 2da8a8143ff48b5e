using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Users.Model;

namespace Norderio.Partner.Api.Client.Users.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class DiscoverApi : IDisposable, IDiscoverApi
    {
        private bool _isDisposed;

        /// <summary>
        /// Until a constructor runs, this factory returns null for every response, so no exception
        /// is raised. Every constructor replaces it with the shared default factory.
        /// </summary>
        private ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration.Default and sets default values
        /// </summary>
        public DiscoverApi() : this((string) null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration.Default and sets default values
        /// </summary>
        public DiscoverApi(string basePath)
        {
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            this.ApiClient = new ApiClient(this.Configuration.BasePath);
            this.Client = this.ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
            this.AsynchronousClient = this.ApiClient;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and sets default values
        /// </summary>
        /// <param name="configuration"></param>
        public DiscoverApi(Norderio.Partner.Api.Client.Shared.Configuration configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                configuration
            );
            this.ApiClient = new ApiClient(this.Configuration.BasePath);
            this.Client = this.ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
            this.AsynchronousClient = this.ApiClient;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public DiscoverApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            this.Client = client;
            this.AsynchronousClient = asyncClient;
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class using a HttpClient instance to make HTTP requests.
        /// </summary>
        /// <param name="client">An HttpClient instance for making HTTP requests.</param>
        /// <param name="handler">An HttpClientHandler instance for configuring the HttpClient.</param>
        public DiscoverApi(HttpClient client, HttpClientHandler handler = null) : this(client, (string) null, handler)
        {
        }
    
        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class using a HttpClient instance to make HTTP requests.
        /// </summary>
        /// <param name="client">An HttpClient instance for making HTTP requests.</param>
        /// <param name="basePath">The target service's base path in URL format.</param>
        /// <param name="handler">An HttpClientHandler instance for configuring the HttpClient.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public DiscoverApi(HttpClient client, string basePath, HttpClientHandler handler = null)
        {
            if (client == null) throw new ArgumentNullException("client");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            this.ApiClient = new ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class using a Configuration object and HttpClient instance to make HTTP requests.
        /// </summary>
        /// <param name="client">An HttpClient instance for making HTTP requests.</param>
        /// <param name="configuration">The configuration object.</param>
        /// <param name="handler">An HttpClientHandler instance for configuring the HttpClient.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public DiscoverApi(HttpClient client, Norderio.Partner.Api.Client.Shared.Configuration configuration, HttpClientHandler handler = null)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (client == null) throw new ArgumentNullException("client");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                configuration
            );
            this.ApiClient = new ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us instead of passed in
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed) return;
            if (disposing) {
                this.ApiClient?.Dispose();
            }
            _isDisposed = true;
        }

        /// <summary>
        /// Disposes resources if they were created by us instead of passed in
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds the ApiClient if created
        /// </summary>
        public ApiClient ApiClient { get; set; } = null;

        /// <summary>
        /// The client for accessing this underlying API asynchronously.
        /// </summary>
        public IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// The client for accessing this underlying API synchronously.
        /// </summary>
        public ISynchronousClient Client { get; set; }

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
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Norderio.Partner.Api.Client.Shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }


        /// <summary>
        /// Get one user of the specified agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public Norderio.Partner.Api.Client.Users.Model.GetUser200Response GetUser(Guid agencyId, Guid userId)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.GetUser200Response> localVarResponse = GetUserWithHttpInfo(agencyId, userId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get one user of the specified agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.GetUser200Response> GetUserWithHttpInfo(Guid agencyId, Guid userId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("userId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(userId)); // path parameter

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Users.Model.GetUser200Response>("/v1/agencies/{agencyId}/users/{userId}", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("GetUser", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get one user of the specified agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Users.Model.GetUser200Response> GetUserAsync(Guid agencyId, Guid userId, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.GetUser200Response> localVarResponse = await GetUserWithHttpInfoAsync(agencyId, userId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get one user of the specified agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.GetUser200Response>> GetUserWithHttpInfoAsync(Guid agencyId, Guid userId, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("userId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(userId)); // path parameter

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Users.Model.GetUser200Response>("/v1/agencies/{agencyId}/users/{userId}", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("GetUser", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// List the users of the specified agency, filtered by email, badge number, external ID or username.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public Norderio.Partner.Api.Client.Users.Model.ListUsers200Response ListUsers(Guid agencyId, string email = default(string), string badgeNumber = default(string), string externalId = default(string), string username = default(string), int? limit = default(int?), int? offset = default(int?))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.ListUsers200Response> localVarResponse = ListUsersWithHttpInfo(agencyId, email, badgeNumber, externalId, username, limit, offset);
            return localVarResponse.Data;
        }

        /// <summary>
        /// List the users of the specified agency, filtered by email, badge number, external ID or username.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.ListUsers200Response> ListUsersWithHttpInfo(Guid agencyId, string email = default(string), string badgeNumber = default(string), string externalId = default(string), string username = default(string), int? limit = default(int?), int? offset = default(int?))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            if (email != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "email", email));
            }
            if (badgeNumber != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "badgeNumber", badgeNumber));
            }
            if (externalId != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "externalId", externalId));
            }
            if (username != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "username", username));
            }
            if (limit != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            if (offset != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Users.Model.ListUsers200Response>("/v1/agencies/{agencyId}/users", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("ListUsers", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// List the users of the specified agency, filtered by email, badge number, external ID or username.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Users.Model.ListUsers200Response> ListUsersAsync(Guid agencyId, string email = default(string), string badgeNumber = default(string), string externalId = default(string), string username = default(string), int? limit = default(int?), int? offset = default(int?), System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.ListUsers200Response> localVarResponse = await ListUsersWithHttpInfoAsync(agencyId, email, badgeNumber, externalId, username, limit, offset, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// List the users of the specified agency, filtered by email, badge number, external ID or username.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.ListUsers200Response>> ListUsersWithHttpInfoAsync(Guid agencyId, string email = default(string), string badgeNumber = default(string), string externalId = default(string), string username = default(string), int? limit = default(int?), int? offset = default(int?), System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            if (email != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "email", email));
            }
            if (badgeNumber != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "badgeNumber", badgeNumber));
            }
            if (externalId != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "externalId", externalId));
            }
            if (username != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "username", username));
            }
            if (limit != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            if (offset != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Users.Model.ListUsers200Response>("/v1/agencies/{agencyId}/users", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("ListUsers", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Look up users of other agencies, each given by user ID and agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Users.Model.UsersExternal200Response> UsersExternalAsync(Guid agencyId, UsersExternalRequest body, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.UsersExternal200Response> localVarResponse = await UsersExternalWithHttpInfoAsync(agencyId, body, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Look up users of other agencies, each given by user ID and agency.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.UsersExternal200Response>> UsersExternalWithHttpInfoAsync(Guid agencyId, UsersExternalRequest body, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = body;

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Users.Model.UsersExternal200Response>("/v1/agencies/{agencyId}/users/external", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("UsersExternal", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }
    }
}
