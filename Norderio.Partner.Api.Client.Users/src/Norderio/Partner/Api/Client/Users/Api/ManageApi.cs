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
    public class ManageApi : IDisposable, IManageApi
    {
        private bool _isDisposed;

        /// <summary>
        /// Until a constructor runs, this factory returns null for every response, so no exception
        /// is raised. Every constructor replaces it with the shared default factory.
        /// </summary>
        private ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using Configuration.Default and sets default values
        /// </summary>
        public ManageApi() : this((string) null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using Configuration.Default and sets default values
        /// </summary>
        public ManageApi(string basePath)
        {
            // The global configuration is merged with a per-instance configuration that carries
            // only the base path. The merged result, not the raw argument, supplies the base path
            // used to build the ApiClient.
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            // A new ApiClient is created here, and this instance disposes it. The same object
            // serves as both the synchronous and the asynchronous client.
            this.ApiClient = new ApiClient(this.Configuration.BasePath);
            this.Client = this.ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
            this.AsynchronousClient = this.ApiClient;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class
        /// using a Configuration object and sets default values
        /// </summary>
        /// <param name="configuration"></param>
        public ManageApi(Norderio.Partner.Api.Client.Shared.Configuration configuration)
        {
            // The argument is checked before the merge so that a null configuration fails here
            // with its parameter name.
            if (configuration == null) throw new ArgumentNullException("configuration");

            // The caller's configuration is merged with GlobalConfiguration instead of being used
            // directly. Both the base path handed to ApiClient and the token read on each call
            // come from the merged object.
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
        /// Initializes a new instance of the <see cref="ManageApi"/> class using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public ManageApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            // All three arguments are checked before any of them is stored, so a failed
            // construction leaves no partly set instance behind.
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            // This constructor uses the caller's clients and configuration as given. It does not
            // merge with GlobalConfiguration and creates no ApiClient, so ApiClient stays null and
            // Dispose leaves the passed-in clients alone.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class using a HttpClient instance to make HTTP requests.
        /// </summary>
        /// <param name="client">An HttpClient instance for making HTTP requests.</param>
        /// <param name="handler">An HttpClientHandler instance for configuring the HttpClient.</param>
        public ManageApi(HttpClient client, HttpClientHandler handler = null) : this(client, (string) null, handler)
        {
        }
    
        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class using a HttpClient instance to make HTTP requests.
        /// </summary>
        /// <param name="client">An HttpClient instance for making HTTP requests.</param>
        /// <param name="basePath">The target service's base path in URL format.</param>
        /// <param name="handler">An HttpClientHandler instance for configuring the HttpClient.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public ManageApi(HttpClient client, string basePath, HttpClientHandler handler = null)
        {
            // Only the HttpClient is required. A null basePath is passed into the merge as it is.
            if (client == null) throw new ArgumentNullException("client");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            // The caller's HttpClient, and the handler if one is given, are passed to the
            // ApiClient. Disposing this instance disposes that ApiClient, and what it then does
            // with the caller's HttpClient is up to ApiClient.
            this.ApiClient = new ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageApi"/> class using a Configuration object and HttpClient instance to make HTTP requests.
        /// </summary>
        /// <param name="client">An HttpClient instance for making HTTP requests.</param>
        /// <param name="configuration">The configuration object.</param>
        /// <param name="handler">An HttpClientHandler instance for configuring the HttpClient.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public ManageApi(HttpClient client, Norderio.Partner.Api.Client.Shared.Configuration configuration, HttpClientHandler handler = null)
        {
            // The configuration is checked before the client, so when both are null the exception
            // names "configuration".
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
            // Dispose may be called more than once. After the first call this returns at once, so
            // the ApiClient is never disposed twice.
            if (_isDisposed) return;
            if (disposing) {
                // ApiClient is null when the instance was built from separate synchronous and
                // asynchronous clients, hence the null-conditional. The property is also publicly
                // settable, so whatever ApiClient holds at disposal time is the one disposed.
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
            // Finalization is suppressed even though no finalizer is shown here. This keeps the
            // standard pattern for any derived type that adds one.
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
            // The base path is read from Configuration, not from the ApiClient. If Configuration
            // is replaced after construction, this can differ from the address the client was
            // built with.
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
                // A multicast delegate can return only the last handler's result, so exceptions
                // built by the other handlers would be silently lost. The getter rejects any
                // invocation list longer than one. Because the getter runs before every call's
                // response check, a multicast value set through the setter surfaces as an
                // InvalidOperationException after the HTTP request has already been sent.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            // The setter accepts any value, including null and multicast delegates. A null value
            // turns off the response check in every call, and a multicast value is rejected only
            // later by the getter.
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Remove users as a supervisor of the specified agency. This will remove all assignments and permissions from the user so that this is a permanent action.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="v1AgenciesAgencyIdUsersSupervisorDeleteRequest">The list of user IDs which are assigned to the admin. (optional)</param>
        /// <returns></returns>
        public void V1AgenciesAgencyIdUsersSupervisorDelete(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorDeleteRequest v1AgenciesAgencyIdUsersSupervisorDeleteRequest = default(V1AgenciesAgencyIdUsersSupervisorDeleteRequest))
        {
             // The ApiResponse is discarded. Errors reach the caller only through the exception
             // the factory builds.
             V1AgenciesAgencyIdUsersSupervisorDeleteWithHttpInfo(agencyId, v1AgenciesAgencyIdUsersSupervisorDeleteRequest);
        }

        /// <summary>
        /// Remove users as a supervisor of the specified agency. This will remove all assignments and permissions from the user so that this is a permanent action.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="v1AgenciesAgencyIdUsersSupervisorDeleteRequest">The list of user IDs which are assigned to the admin. (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<object> V1AgenciesAgencyIdUsersSupervisorDeleteWithHttpInfo(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorDeleteRequest v1AgenciesAgencyIdUsersSupervisorDeleteRequest = default(V1AgenciesAgencyIdUsersSupervisorDeleteRequest))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            // This endpoint lists no Accept types. The null check below decides whether any Accept
            // header is sent at all.
            string[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // The agency Guid is formatted by ParameterToString and fills the {agencyId}
            // placeholder in the path template used below.
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The request body is optional and may be null; it is passed on as it is.
            requestOptions.Data = v1AgenciesAgencyIdUsersSupervisorDeleteRequest;

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Delete<object>("/v1/agencies/{agencyId}/users/supervisor", requestOptions, this.Configuration);

            // The factory, not the transport, decides whether a response counts as a failure. If
            // it returns null, the response is returned even for an error status code.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets the factory label the exception. It must
                // match the method's operation name, which differs from the WithHttpInfo method
                // name.
                Exception _exception = ExceptionFactory("V1AgenciesAgencyIdUsersSupervisorDelete", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Remove users as a supervisor of the specified agency. This will remove all assignments and permissions from the user so that this is a permanent action.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="v1AgenciesAgencyIdUsersSupervisorDeleteRequest">The list of user IDs which are assigned to the admin. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V1AgenciesAgencyIdUsersSupervisorDeleteAsync(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorDeleteRequest v1AgenciesAgencyIdUsersSupervisorDeleteRequest = default(V1AgenciesAgencyIdUsersSupervisorDeleteRequest), System.Threading.CancellationToken cancellationToken = default)
        {
             // ConfigureAwait(false) keeps the continuation off the caller's synchronization
             // context, so callers that block on the task do not deadlock.
             await V1AgenciesAgencyIdUsersSupervisorDeleteWithHttpInfoAsync(agencyId, v1AgenciesAgencyIdUsersSupervisorDeleteRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Remove users as a supervisor of the specified agency. This will remove all assignments and permissions from the user so that this is a permanent action.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="v1AgenciesAgencyIdUsersSupervisorDeleteRequest">The list of user IDs which are assigned to the admin. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V1AgenciesAgencyIdUsersSupervisorDeleteWithHttpInfoAsync(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorDeleteRequest v1AgenciesAgencyIdUsersSupervisorDeleteRequest = default(V1AgenciesAgencyIdUsersSupervisorDeleteRequest), System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // This has the same null-body rule as the blocking form: a null request is sent
            // without a body object.
            requestOptions.Data = v1AgenciesAgencyIdUsersSupervisorDeleteRequest;

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.DeleteAsync<object>("/v1/agencies/{agencyId}/users/supervisor", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The exception check happens only after the awaited request completes. Cancellation
            // through the token surfaces from the await above, not from here.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V1AgenciesAgencyIdUsersSupervisorDelete", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Assign supervisors to a specified agency
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="v1AgenciesAgencyIdUsersSupervisorPostRequest">The list of user IDs which are assigned to the admin. (optional)</param>
        /// <returns></returns>
        public void V1AgenciesAgencyIdUsersSupervisorPost(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorPostRequest v1AgenciesAgencyIdUsersSupervisorPostRequest = default(V1AgenciesAgencyIdUsersSupervisorPostRequest))
        {
             // The response is dropped; failures surface only as factory-built exceptions.
             V1AgenciesAgencyIdUsersSupervisorPostWithHttpInfo(agencyId, v1AgenciesAgencyIdUsersSupervisorPostRequest);
        }

        /// <summary>
        /// Assign supervisors to a specified agency
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="v1AgenciesAgencyIdUsersSupervisorPostRequest">The list of user IDs which are assigned to the admin. (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<object> V1AgenciesAgencyIdUsersSupervisorPostWithHttpInfo(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorPostRequest v1AgenciesAgencyIdUsersSupervisorPostRequest = default(V1AgenciesAgencyIdUsersSupervisorPostRequest))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The list of users to assign is optional. A null value is passed through as the body.
            requestOptions.Data = v1AgenciesAgencyIdUsersSupervisorPostRequest;

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<object>("/v1/agencies/{agencyId}/users/supervisor", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V1AgenciesAgencyIdUsersSupervisorPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Assign supervisors to a specified agency
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="v1AgenciesAgencyIdUsersSupervisorPostRequest">The list of user IDs which are assigned to the admin. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V1AgenciesAgencyIdUsersSupervisorPostAsync(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorPostRequest v1AgenciesAgencyIdUsersSupervisorPostRequest = default(V1AgenciesAgencyIdUsersSupervisorPostRequest), System.Threading.CancellationToken cancellationToken = default)
        {
             await V1AgenciesAgencyIdUsersSupervisorPostWithHttpInfoAsync(agencyId, v1AgenciesAgencyIdUsersSupervisorPostRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Assign supervisors to a specified agency
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="v1AgenciesAgencyIdUsersSupervisorPostRequest">The list of user IDs which are assigned to the admin. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V1AgenciesAgencyIdUsersSupervisorPostWithHttpInfoAsync(Guid agencyId, V1AgenciesAgencyIdUsersSupervisorPostRequest v1AgenciesAgencyIdUsersSupervisorPostRequest = default(V1AgenciesAgencyIdUsersSupervisorPostRequest), System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string[] _accepts = new string[] {
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.Data = v1AgenciesAgencyIdUsersSupervisorPostRequest;

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<object>("/v1/agencies/{agencyId}/users/supervisor", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V1AgenciesAgencyIdUsersSupervisorPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get the results of a user CSV file import.  This will only report while the task is running and will not include the results from the last time.  It will also only report for the duration of time as defined by the **maxAge** setting of the delivery worker queue.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="jobId">The reference ID for the user import job</param>
        /// <param name="page">The page of results to return (optional)</param>
        /// <returns>V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response</returns>
        public Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response V4AgenciesAgencyIdUsersImportJobIdResultsGet(Guid agencyId, string jobId, int? page = default(int?))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response> localVarResponse = V4AgenciesAgencyIdUsersImportJobIdResultsGetWithHttpInfo(agencyId, jobId, page);
            // Only the deserialized body is returned. Status code and headers are available only
            // from the WithHttpInfo form.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get the results of a user CSV file import.  This will only report while the task is running and will not include the results from the last time.  It will also only report for the duration of time as defined by the **maxAge** setting of the delivery worker queue.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="jobId">The reference ID for the user import job</param>
        /// <param name="page">The page of results to return (optional)</param>
        /// <returns>ApiResponse of V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response> V4AgenciesAgencyIdUsersImportJobIdResultsGetWithHttpInfo(Guid agencyId, string jobId, int? page = default(int?))
        {
            // A null jobId is rejected on the client with an ApiException carrying 400, and no
            // request is sent. An empty jobId is not rejected here and goes into the path.
            if (jobId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'jobId' when calling ManageApi->V4AgenciesAgencyIdUsersImportJobIdResultsGet");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // There is no request body, so no content types are listed. Whether a Content-Type
            // header appears depends on the null check below.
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
            // The jobId string is formatted and placed into the {jobId} segment of the path.
            requestOptions.PathParameters.Add("jobId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(jobId)); // path parameter
            // The page query parameter is omitted when null, leaving the page choice to the
            // server. Zero or negative values are sent unchanged.
            if (page != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "page", page));
            }

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response>("/v4/agencies/{agencyId}/users/import/{jobId}/results", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V4AgenciesAgencyIdUsersImportJobIdResultsGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get the results of a user CSV file import.  This will only report while the task is running and will not include the results from the last time.  It will also only report for the duration of time as defined by the **maxAge** setting of the delivery worker queue.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="jobId">The reference ID for the user import job</param>
        /// <param name="page">The page of results to return (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response> V4AgenciesAgencyIdUsersImportJobIdResultsGetAsync(Guid agencyId, string jobId, int? page = default(int?), System.Threading.CancellationToken cancellationToken = default)
        {
            // This awaits the HttpInfo form and returns only its Data. The cancellation token
            // flows through to the HTTP call.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response> localVarResponse = await V4AgenciesAgencyIdUsersImportJobIdResultsGetWithHttpInfoAsync(agencyId, jobId, page, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Get the results of a user CSV file import.  This will only report while the task is running and will not include the results from the last time.  It will also only report for the duration of time as defined by the **maxAge** setting of the delivery worker queue.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="jobId">The reference ID for the user import job</param>
        /// <param name="page">The page of results to return (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response>> V4AgenciesAgencyIdUsersImportJobIdResultsGetWithHttpInfoAsync(Guid agencyId, string jobId, int? page = default(int?), System.Threading.CancellationToken cancellationToken = default)
        {
            // This is the same client-side null check as the blocking form. It throws before any
            // request is built.
            if (jobId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'jobId' when calling ManageApi->V4AgenciesAgencyIdUsersImportJobIdResultsGet");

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
            requestOptions.PathParameters.Add("jobId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(jobId)); // path parameter
            // The page parameter is omitted when null. Other values are sent as they are.
            if (page != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "page", page));
            }

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response>("/v4/agencies/{agencyId}/users/import/{jobId}/results", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V4AgenciesAgencyIdUsersImportJobIdResultsGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// A message is returned listing the total records updated and results of the updates
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="jobId">The reference ID for the user import job</param>
        /// <returns>V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response</returns>
        public Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response V4AgenciesAgencyIdUsersImportJobIdStatusGet(Guid agencyId, string jobId)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response> localVarResponse = V4AgenciesAgencyIdUsersImportJobIdStatusGetWithHttpInfo(agencyId, jobId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// A message is returned listing the total records updated and results of the updates
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="jobId">The reference ID for the user import job</param>
        /// <returns>ApiResponse of V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response> V4AgenciesAgencyIdUsersImportJobIdStatusGetWithHttpInfo(Guid agencyId, string jobId)
        {
            // A null jobId fails fast with a 400 ApiException before any request. An empty string
            // is not caught here.
            if (jobId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'jobId' when calling ManageApi->V4AgenciesAgencyIdUsersImportJobIdStatusGet");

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
            requestOptions.PathParameters.Add("jobId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(jobId)); // path parameter

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response>("/v4/agencies/{agencyId}/users/import/{jobId}/status", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V4AgenciesAgencyIdUsersImportJobIdStatusGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// A message is returned listing the total records updated and results of the updates
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="jobId">The reference ID for the user import job</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response> V4AgenciesAgencyIdUsersImportJobIdStatusGetAsync(Guid agencyId, string jobId, System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response> localVarResponse = await V4AgenciesAgencyIdUsersImportJobIdStatusGetWithHttpInfoAsync(agencyId, jobId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// A message is returned listing the total records updated and results of the updates
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="jobId">The reference ID for the user import job</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response>> V4AgenciesAgencyIdUsersImportJobIdStatusGetWithHttpInfoAsync(Guid agencyId, string jobId, System.Threading.CancellationToken cancellationToken = default)
        {
            // This null check mirrors the blocking form.
            if (jobId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'jobId' when calling ManageApi->V4AgenciesAgencyIdUsersImportJobIdStatusGet");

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
            requestOptions.PathParameters.Add("jobId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(jobId)); // path parameter

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response>("/v4/agencies/{agencyId}/users/import/{jobId}/status", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V4AgenciesAgencyIdUsersImportJobIdStatusGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Import users from a provider file.  The file uploaded must be of CSV format.  To create the new users, set the \&quot;synchronize\&quot; value to \&quot;false\&quot;.  To update existing users, set the \&quot;synchronize\&quot; value to \&quot;true\&quot;.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="synchronize">Optionally define the import process based on the file being a sync or a complete creation list of users (optional)</param>
        /// <param name="synchronizeEvidenceGroups">Optional flag to determine whether or not a user evidence groups should be synced (optional)</param>
        /// <param name="usersFile">Select a CSV file from the system for upload (optional)</param>
        /// <returns>V4AgenciesAgencyIdUsersImportPost200Response</returns>
        public Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportPost200Response V4AgenciesAgencyIdUsersImportPost(Guid agencyId, bool? synchronize = default(bool?), bool? synchronizeEvidenceGroups = default(bool?), Norderio.Partner.Api.Client.Shared.FileParameter usersFile = default(Norderio.Partner.Api.Client.Shared.FileParameter))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportPost200Response> localVarResponse = V4AgenciesAgencyIdUsersImportPostWithHttpInfo(agencyId, synchronize, synchronizeEvidenceGroups, usersFile);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Import users from a provider file.  The file uploaded must be of CSV format.  To create the new users, set the \&quot;synchronize\&quot; value to \&quot;false\&quot;.  To update existing users, set the \&quot;synchronize\&quot; value to \&quot;true\&quot;.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="synchronize">Optionally define the import process based on the file being a sync or a complete creation list of users (optional)</param>
        /// <param name="synchronizeEvidenceGroups">Optional flag to determine whether or not a user evidence groups should be synced (optional)</param>
        /// <param name="usersFile">Select a CSV file from the system for upload (optional)</param>
        /// <returns>ApiResponse of V4AgenciesAgencyIdUsersImportPost200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportPost200Response> V4AgenciesAgencyIdUsersImportPostWithHttpInfo(Guid agencyId, bool? synchronize = default(bool?), bool? synchronizeEvidenceGroups = default(bool?), Norderio.Partner.Api.Client.Shared.FileParameter usersFile = default(Norderio.Partner.Api.Client.Shared.FileParameter))
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // A multipart body is used so the CSV can travel as a file part, while the two flags
            // go in the query string.
            string[] _contentTypes = new string[] {
                "multipart/form-data"
            };
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // When synchronize is null it is left out entirely, so the server's default import
            // mode applies. Sending false explicitly selects creating new users.
            if (synchronize != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "synchronize", synchronize));
            }
            // This flag is sent independently of synchronize and is likewise omitted when null.
            if (synchronizeEvidenceGroups != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "synchronizeEvidenceGroups", synchronizeEvidenceGroups));
            }
            // With no file, no "usersFile" part is added, but the request is still sent as
            // multipart with no file part.
            if (usersFile != null)
            {
                // The form field name "usersFile" must match the name the server reads the upload
                // from.
                requestOptions.FileParameters.Add("usersFile", usersFile);
            }

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportPost200Response>("/v4/agencies/{agencyId}/users/import", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V4AgenciesAgencyIdUsersImportPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Import users from a provider file.  The file uploaded must be of CSV format.  To create the new users, set the \&quot;synchronize\&quot; value to \&quot;false\&quot;.  To update existing users, set the \&quot;synchronize\&quot; value to \&quot;true\&quot;.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="synchronize">Optionally define the import process based on the file being a sync or a complete creation list of users (optional)</param>
        /// <param name="synchronizeEvidenceGroups">Optional flag to determine whether or not a user evidence groups should be synced (optional)</param>
        /// <param name="usersFile">Select a CSV file from the system for upload (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V4AgenciesAgencyIdUsersImportPost200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportPost200Response> V4AgenciesAgencyIdUsersImportPostAsync(Guid agencyId, bool? synchronize = default(bool?), bool? synchronizeEvidenceGroups = default(bool?), Norderio.Partner.Api.Client.Shared.FileParameter usersFile = default(Norderio.Partner.Api.Client.Shared.FileParameter), System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportPost200Response> localVarResponse = await V4AgenciesAgencyIdUsersImportPostWithHttpInfoAsync(agencyId, synchronize, synchronizeEvidenceGroups, usersFile, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Import users from a provider file.  The file uploaded must be of CSV format.  To create the new users, set the \&quot;synchronize\&quot; value to \&quot;false\&quot;.  To update existing users, set the \&quot;synchronize\&quot; value to \&quot;true\&quot;.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="synchronize">Optionally define the import process based on the file being a sync or a complete creation list of users (optional)</param>
        /// <param name="synchronizeEvidenceGroups">Optional flag to determine whether or not a user evidence groups should be synced (optional)</param>
        /// <param name="usersFile">Select a CSV file from the system for upload (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V4AgenciesAgencyIdUsersImportPost200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportPost200Response>> V4AgenciesAgencyIdUsersImportPostWithHttpInfoAsync(Guid agencyId, bool? synchronize = default(bool?), bool? synchronizeEvidenceGroups = default(bool?), Norderio.Partner.Api.Client.Shared.FileParameter usersFile = default(Norderio.Partner.Api.Client.Shared.FileParameter), System.Threading.CancellationToken cancellationToken = default)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "multipart/form-data"
            };
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) requestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) requestOptions.HeaderParameters.Add("Accept", localVarAccept);

            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // Null flags are omitted, as in the blocking form. Only explicit true or false values
            // reach the server.
            if (synchronize != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "synchronize", synchronize));
            }
            if (synchronizeEvidenceGroups != null)
            {
                requestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "synchronizeEvidenceGroups", synchronizeEvidenceGroups));
            }
            // The file part is optional here as well. A null file sends a multipart request
            // without it.
            if (usersFile != null)
            {
                requestOptions.FileParameters.Add("usersFile", usersFile);
            }

            // authentication (ManagementBearer) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportPost200Response>("/v4/agencies/{agencyId}/users/import", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V4AgenciesAgencyIdUsersImportPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Retrieve the users that were properly imported from the latest CSV import, and any errors that occurred on the import.  If there has not been a file import or it took place before the last 24 hours, this will be empty.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="limit">This parameter defines the limit of the results that are returned back from the API. (optional)</param>
        /// <param name="offset">This parameter defines the amount of results to skip before returning results. (optional)</param>
        /// <returns>V4AgenciesAgencyIdUsersImportStatusGet200Response</returns>
        public Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportStatusGet200Response V4AgenciesAgencyIdUsersImportStatusGet(Guid agencyId, int? limit = default(int?), int? offset = default(int?))
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportStatusGet200Response> localVarResponse = V4AgenciesAgencyIdUsersImportStatusGetWithHttpInfo(agencyId, limit, offset);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Retrieve the users that were properly imported from the latest CSV import, and any errors that occurred on the import.  If there has not been a file import or it took place before the last 24 hours, this will be empty.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="limit">This parameter defines the limit of the results that are returned back from the API. (optional)</param>
        /// <param name="offset">This parameter defines the amount of results to skip before returning results. (optional)</param>
        /// <returns>ApiResponse of V4AgenciesAgencyIdUsersImportStatusGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportStatusGet200Response> V4AgenciesAgencyIdUsersImportStatusGetWithHttpInfo(Guid agencyId, int? limit = default(int?), int? offset = default(int?))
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
            // Limit and offset are each omitted when null, so the server defaults apply. Negative
            // or zero values are not checked on the client.
            if (limit != null)
            {
                // limit caps how many entries come back. Together with offset it pages through the
                // results; for example, limit 50 with offset 100 asks for the third page of 50.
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
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportStatusGet200Response>("/v4/agencies/{agencyId}/users/import/status", requestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V4AgenciesAgencyIdUsersImportStatusGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Retrieve the users that were properly imported from the latest CSV import, and any errors that occurred on the import.  If there has not been a file import or it took place before the last 24 hours, this will be empty.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="limit">This parameter defines the limit of the results that are returned back from the API. (optional)</param>
        /// <param name="offset">This parameter defines the amount of results to skip before returning results. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V4AgenciesAgencyIdUsersImportStatusGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportStatusGet200Response> V4AgenciesAgencyIdUsersImportStatusGetAsync(Guid agencyId, int? limit = default(int?), int? offset = default(int?), System.Threading.CancellationToken cancellationToken = default)
        {
            // Only Data is returned; use the HttpInfo form to see the status code.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportStatusGet200Response> localVarResponse = await V4AgenciesAgencyIdUsersImportStatusGetWithHttpInfoAsync(agencyId, limit, offset, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Retrieve the users that were properly imported from the latest CSV import, and any errors that occurred on the import.  If there has not been a file import or it took place before the last 24 hours, this will be empty.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The ID of the agency</param>
        /// <param name="limit">This parameter defines the limit of the results that are returned back from the API. (optional)</param>
        /// <param name="offset">This parameter defines the amount of results to skip before returning results. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V4AgenciesAgencyIdUsersImportStatusGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportStatusGet200Response>> V4AgenciesAgencyIdUsersImportStatusGetWithHttpInfoAsync(Guid agencyId, int? limit = default(int?), int? offset = default(int?), System.Threading.CancellationToken cancellationToken = default)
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
            // Paging parameters are optional here too and are sent only when set.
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
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Users.Model.V4AgenciesAgencyIdUsersImportStatusGet200Response>("/v4/agencies/{agencyId}/users/import/status", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V4AgenciesAgencyIdUsersImportStatusGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }
    }
}
