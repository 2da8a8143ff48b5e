using System;
using System.Net;
using System.Net.Http;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class DiscoverApi : IDisposable, IDiscoverApi, ICoreApiAsync
    {
        private bool _isDisposed;
        /// <summary>
        /// This default builds no exception. Every constructor replaces it with
        /// DefaultExceptionFactory, so it only matters if a constructor stops doing so.
        /// </summary>
        private Norderio.Partner.Api.Client.Shared.ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Gets or sets the API client. This is the default API client for making HTTP calls.
        /// </summary>
        /// <value>The API client.</value>
        public ApiClient ApiClient { get; set; }

        /// <summary>
        /// The client for accessing this underlying API asynchronously.
        /// </summary>
        public IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// The client for accessing this underlying API synchronously.
        /// </summary>
        public ISynchronousClient Client { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration object
        /// </summary>
        /// <returns></returns>
        public DiscoverApi() : this((string) null)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration object
        /// </summary>
        /// <param name="basePath"></param>
        /// <returns></returns>
        public DiscoverApi(String basePath)
        {
            // The merge runs once, at construction. The resulting object is what every later call
            // reads its access token from. A null basePath leaves the base path to whatever the
            // merge yields from the global settings.
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            // ApiClient is built from the merged base path. Replacing Configuration later does not
            // rebuild it.
            ApiClient = new ApiClient(this.Configuration.BasePath);
            // One ApiClient serves as both the synchronous and the asynchronous client, so both
            // call paths share its state.
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public DiscoverApi(Norderio.Partner.Api.Client.Shared.Configuration configuration)
        {
            // This check runs before the merge so that a null argument fails with a named argument
            // error.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            // The supplied configuration is laid over GlobalConfiguration.Instance. The merged
            // object is stored, not the caller's instance, so later edits to the caller's object
            // are not guaranteed to show up here.
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new ApiClient(this.Configuration.BasePath);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a HttpClient instance
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="handler">Optional. An instance of HttpClientHandler that is used by HttpClient</param>
        /// <returns></returns>
        public DiscoverApi(HttpClient client, HttpClientHandler handler = null) : this(client, (string) null, handler)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a HttpClient instance
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="basePath">The base path.</param>
        /// <param name="handler">Optional. An instance of HttpClientHandler that is used by HttpClient</param>
        /// <returns></returns>
        public DiscoverApi(HttpClient client, String basePath, HttpClientHandler handler = null)
        {
            // The HttpClient is checked before anything is merged or built, so a null client
            // leaves no half-built state.
            if(client == null) throw new ArgumentNullException("client");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
            );
            // The caller's HttpClient and optional handler go to ApiClient together with the
            // merged base path. This wrapper does not dispose them itself; anything further is up
            // to ApiClient.Dispose.
            ApiClient = new ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a HttpClient instance
        /// </summary>
        /// <param name="client">An instance of HttpClient</param>
        /// <param name="configuration">An instance of a Configuration class with the Base Path</param>
        /// <param name="handler">Optional. An instance of HttpClientHandler that is used by HttpClient</param>
        /// <returns></returns>
        public DiscoverApi(HttpClient client, Norderio.Partner.Api.Client.Shared.Configuration configuration, HttpClientHandler handler = null)
        {
            // The configuration is checked before the client, so when both are null the error
            // names configuration.
            if(configuration == null) throw new ArgumentNullException("configuration");
            if(client == null) throw new ArgumentNullException("client");

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            // This matches the basePath overload, but the base path comes from the merged
            // configuration instead of a bare string.
            ApiClient = new ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = ApiClient;
            this.AsynchronousClient = ApiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }
    
        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class in memory
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public DiscoverApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            // The configuration is used as given, without the merge with
            // GlobalConfiguration.Instance that the other constructors perform. Global access
            // token and base path settings therefore do not apply here.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            // GetBasePath returns this configuration's BasePath, which may differ from the base
            // path the supplied clients actually use.
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) releases ApiClient. SuppressFinalize keeps a derived finalizer from
            // running a second cleanup.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the API client when disposing and not yet disposed
        /// </summary>
        /// <param name="disposing">Whether managed resources should be released</param>
        protected virtual void Dispose(bool disposing)
        {
            // ApiClient is released only on an explicit Dispose and only once. A repeat call finds
            // _isDisposed set and does nothing.
            if (disposing && !_isDisposed)
            {
                // The null-conditional covers the in-memory constructor, where ApiClient is never
                // assigned. If ApiClient is replaced through its setter, the replacement is what
                // gets disposed, not the instance built here.
                ApiClient?.Dispose();
            }
            // The flag is set even when disposing is false, so a finalizer path also blocks a
            // later managed dispose.
            _isDisposed = true;
        }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // This reads Configuration, not ApiClient. After Configuration is replaced it can
            // report a base path other than the one requests go to.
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
                // Every API method reads this property after its request has returned. A delegate
                // built by combining several factories with += would make each of those calls
                // throw here, after the server has already handled the request, so only a
                // single-target delegate may be assigned.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                // A null factory is allowed. The API methods then return the response as received
                // and raise nothing for error status codes.
                return _exceptionFactory;
            }
            // There is no validation on set, so a multicast delegate is only caught the next time
            // the getter runs.
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Gets the Case object for a given CaseId
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <returns>GetCase200Response</returns>
        public GetCase200Response GetCase(Guid agencyId, Guid caseId)
        {
            // Only the body is handed back. The status code and headers are available from
            // GetCaseWithHttpInfo.
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetCase200Response> localVarResponse = GetCaseWithHttpInfo(agencyId, caseId);
            // If ExceptionFactory is null and the call failed, the error is not raised, and Data
            // may hold no usable case.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Gets the Case object for a given CaseId
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <returns>ApiResponse of GetCase200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<GetCase200Response> GetCaseWithHttpInfo(Guid agencyId, Guid caseId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // A GET sends no body, so no content types are listed. The header is added only if
            // SelectHeaderContentType returns a value.
            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // Only JSON is requested, since the response is deserialized into GetCase200Response.
            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // The keys must match the {agencyId} and {caseId} placeholders in the route below, or
            // the template is not filled. Guid values cannot be null, so both are always added.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is read from Configuration on each call, so a token replaced between
                // calls is picked up by the next request. A null or empty token sends the request
                // with no Authorization header. The options object is new in this method and
                // carries only Accept and Content-Type at this point, so the ContainsKey check
                // does not stop the header here.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetCase200Response> localVarResponse = this.Client.Get<GetCase200Response>("/v3/agencies/{agencyId}/cases/{caseId}", localVarRequestOptions, this.Configuration);
            // The factory runs only after the request has completed. Whatever it throws replaces
            // the normal return. The "GetCase" name passed to it identifies the operation, so a
            // custom factory that switches on this name must be kept in step if the name changes.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetCase", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned so callers can inspect status and headers.
            return localVarResponse;
        }

        /// <summary>
        /// Gets the Case object for a given CaseId
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetCase200Response</returns>
        public async System.Threading.Tasks.Task<GetCase200Response> GetCaseAsync(Guid agencyId, Guid caseId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context. This avoids a deadlock when a caller blocks on the returned task.
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetCase200Response> localVarResponse = await GetCaseWithHttpInfoAsync(agencyId, caseId, cancellationToken).ConfigureAwait(false);
            // Only the body is returned, as in the synchronous form.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Gets the Case object for a given CaseId
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetCase200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<GetCase200Response>> GetCaseWithHttpInfoAsync(Guid agencyId, Guid caseId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // These steps mirror GetCaseWithHttpInfo. A change to headers, route or auth must be
            // made in both methods, or the two paths send different requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The same rule applies as in the synchronous path: no header is sent when the
                // token is null or empty.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            Norderio.Partner.Api.Client.Shared.ApiResponse<GetCase200Response> localVarResponse = await this.AsynchronousClient.GetAsync<GetCase200Response>("/v3/agencies/{agencyId}/cases/{caseId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The exception check also runs only after the awaited call completes. A cancelled
            // token surfaces from GetAsync before this point.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetCase", localVarResponse);
                if (exception != null) throw exception;
            }

            // The response is returned unchanged when the factory yields no exception.
            return localVarResponse;
        }

        /// <summary>
        /// Gets the Case object for a given CaseId (Cases.Core), with the optional expand and fields query parameters
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="expand">Related resources to include (optional)</param>
        /// <param name="fields">Fields to return (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetCase200Response</returns>
        async System.Threading.Tasks.Task<GetCase200Response> ICoreApiAsync.GetCaseAsync(Guid caseId, Guid agencyId, string expand, string fields, System.Threading.CancellationToken cancellationToken)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            if (expand != null)
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "expand", expand));
            if (fields != null)
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "fields", fields));

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<GetCase200Response> localVarResponse = await this.AsynchronousClient.GetAsync<GetCase200Response>("/v3/agencies/{agencyId}/cases/{caseId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetCase", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns a Case&#39;s Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="limit">Limits the number of Norderio Evidence records returned per page (default to 10)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0)</param>
        /// <returns>ListCaseEvidence200Response</returns>
        public ListCaseEvidence200Response ListCaseEvidence(Guid agencyId, Guid caseId, int? limit = null, int? offset = null)
        {
            // Null limit and offset are passed through as null, so the query string omits them.
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListCaseEvidence200Response> localVarResponse = ListCaseEvidenceWithHttpInfo(agencyId, caseId, limit, offset);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns a Case&#39;s Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="limit">Limits the number of Norderio Evidence records returned per page (default to 10)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0)</param>
        /// <returns>ApiResponse of ListCaseEvidence200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<ListCaseEvidence200Response> ListCaseEvidenceWithHttpInfo(Guid agencyId, Guid caseId, int? limit = null, int? offset = null)
        {
            // A fresh RequestOptions per call keeps parameters from one request out of the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // The case route uses the v3 prefix, unlike ListCases and the search endpoint, which
            // use v2.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // Null limit is left off the query, so the server's page size applies. The method docs
            // give that size as 10.
            if (limit != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            // Offset counts records, not pages. For page 3 with limit 10, pass offset 20 (2 × 10).
            // Zero is sent as given, since only null is skipped.
            if (offset != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Without a non-empty token the request carries no bearer header.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListCaseEvidence200Response> localVarResponse = this.Client.Get<ListCaseEvidence200Response>("/v3/agencies/{agencyId}/cases/{caseId}/evidence", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                // The operation name "ListCaseEvidence" must match what any custom exception
                // factory expects.
                Exception exception = ExceptionFactory("ListCaseEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Returns a Case&#39;s Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="limit">Limits the number of Norderio Evidence records returned per page (default to 10)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListCaseEvidence200Response</returns>
        public async System.Threading.Tasks.Task<ListCaseEvidence200Response> ListCaseEvidenceAsync(Guid agencyId, Guid caseId, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // This wrapper forwards the cancellation token and drops the status and headers.
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListCaseEvidence200Response> localVarResponse = await ListCaseEvidenceWithHttpInfoAsync(agencyId, caseId, limit, offset, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Returns a Case&#39;s Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="limit">Limits the number of Norderio Evidence records returned per page (default to 10)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListCaseEvidence200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<ListCaseEvidence200Response>> ListCaseEvidenceWithHttpInfoAsync(Guid agencyId, Guid caseId, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // These steps mirror ListCaseEvidenceWithHttpInfo. Keep the query names and route
            // identical to that method.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            if (limit != null)
            {
                // Null limit is omitted here too, so a null and an explicit 10 may not be treated
                // the same if the server default changes.
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            if (offset != null)
            {
                // Offset is a record count, as in the synchronous form.
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            Norderio.Partner.Api.Client.Shared.ApiResponse<ListCaseEvidence200Response> localVarResponse = await this.AsynchronousClient.GetAsync<ListCaseEvidence200Response>("/v3/agencies/{agencyId}/cases/{caseId}/evidence", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Failure handling happens after the awaited response, through the same factory.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListCaseEvidence", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Gets a list of Cases
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseTitle">Filters list results by case title (optional)</param>
        /// <param name="ownerId">Filters results to Cases owned by the specified Discover UserId (optional)</param>
        /// <param name="caseTag">Filters results to Cases containing the specified case tag (optional)</param>
        /// <param name="caseStatus">Filters list results by case status (optional)</param>
        /// <param name="filter">Filters list results by one of the following values (optional)</param>
        /// <param name="limit">Limits the number of Cases records returned per page (default to 10)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0)</param>
        /// <returns>ListCases200Response</returns>
        public ListCases200Response ListCases(Guid agencyId, string caseTitle = null, string ownerId = null, string caseTag = null, string caseStatus = null, string filter = null, int? limit = null, int? offset = null)
        {
            // Every filter defaults to null and is then left out of the query entirely. Calling
            // with only agencyId therefore lists without filtering.
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListCases200Response> localVarResponse = ListCasesWithHttpInfo(agencyId, caseTitle, ownerId, caseTag, caseStatus, filter, limit, offset);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Gets a list of Cases
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseTitle">Filters list results by case title (optional)</param>
        /// <param name="ownerId">Filters results to Cases owned by the specified Discover UserId (optional)</param>
        /// <param name="caseTag">Filters results to Cases containing the specified case tag (optional)</param>
        /// <param name="caseStatus">Filters list results by case status (optional)</param>
        /// <param name="filter">Filters list results by one of the following values (optional)</param>
        /// <param name="limit">Limits the number of Cases records returned per page (default to 10)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0)</param>
        /// <returns>ApiResponse of ListCases200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<ListCases200Response> ListCasesWithHttpInfo(Guid agencyId, string caseTitle = null, string ownerId = null, string caseTag = null, string caseStatus = null, string filter = null, int? limit = null, int? offset = null)
        {
            // The list route is v2 and takes only agencyId in the path. caseId belongs to the
            // other endpoints.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Only agencyId is a path value. Everything after it goes on the query string.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // An empty string is not null, so it is still sent as caseTitle= with no value. Only
            // null removes the filter.
            if (caseTitle != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "caseTitle", caseTitle));
            }
            // ownerId is sent as a string exactly as given. No format check is made on the client.
            if (ownerId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "ownerId", ownerId));
            }
            // A single tag is sent per call. There is no list form here.
            if (caseTag != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "caseTag", caseTag));
            }
            // caseStatus is passed through verbatim. Accepted values are decided by the server.
            if (caseStatus != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "caseStatus", caseStatus));
            }
            // filter is forwarded unchanged. Its allowed values are not checked in the client.
            if (filter != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "filter", filter));
            }
            // With limit null the server default page size applies, which the docs give as 10.
            if (limit != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            // For the fourth page of 25-record pages, pass offset 75 (3 × 25).
            if (offset != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header is attached only for a non-empty token.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListCases200Response> localVarResponse = this.Client.Get<ListCases200Response>("/v2/agencies/{agencyId}/cases", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                // "ListCases" is the operation name seen by the exception factory.
                Exception exception = ExceptionFactory("ListCases", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Gets a list of Cases
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseTitle">Filters list results by case title (optional)</param>
        /// <param name="ownerId">Filters results to Cases owned by the specified Discover UserId (optional)</param>
        /// <param name="caseTag">Filters results to Cases containing the specified case tag (optional)</param>
        /// <param name="caseStatus">Filters list results by case status (optional)</param>
        /// <param name="filter">Filters list results by one of the following values (optional)</param>
        /// <param name="limit">Limits the number of Cases records returned per page (default to 10)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListCases200Response</returns>
        public async System.Threading.Tasks.Task<ListCases200Response> ListCasesAsync(Guid agencyId, string caseTitle = null, string ownerId = null, string caseTag = null, string caseStatus = null, string filter = null, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // This forwards all filters positionally, so the order of the arguments must stay
            // aligned with ListCasesWithHttpInfoAsync.
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListCases200Response> localVarResponse = await ListCasesWithHttpInfoAsync(agencyId, caseTitle, ownerId, caseTag, caseStatus, filter, limit, offset, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Gets a list of Cases
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseTitle">Filters list results by case title (optional)</param>
        /// <param name="ownerId">Filters results to Cases owned by the specified Discover UserId (optional)</param>
        /// <param name="caseTag">Filters results to Cases containing the specified case tag (optional)</param>
        /// <param name="caseStatus">Filters list results by case status (optional)</param>
        /// <param name="filter">Filters list results by one of the following values (optional)</param>
        /// <param name="limit">Limits the number of Cases records returned per page (default to 10)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListCases200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<ListCases200Response>> ListCasesWithHttpInfoAsync(Guid agencyId, string caseTitle = null, string ownerId = null, string caseTag = null, string caseStatus = null, string filter = null, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // These steps mirror ListCasesWithHttpInfo. Filter names and the v2 route must match
            // it.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // Only null drops the filter, the same as the synchronous path. An empty string is
            // still sent.
            if (caseTitle != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "caseTitle", caseTitle));
            }
            if (ownerId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "ownerId", ownerId));
            }
            if (caseTag != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "caseTag", caseTag));
            }
            if (caseStatus != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "caseStatus", caseStatus));
            }
            if (filter != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "filter", filter));
            }
            // The same paging rules apply as in the synchronous path: null means the server
            // default.
            if (limit != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            if (offset != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            Norderio.Partner.Api.Client.Shared.ApiResponse<ListCases200Response> localVarResponse = await this.AsynchronousClient.GetAsync<ListCases200Response>("/v2/agencies/{agencyId}/cases", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Error translation runs after the awaited response returns.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListCases", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Folders
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="folderId">Filters by direct descendants of a parent folder (optional)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0) (optional)</param>
        /// <param name="limit">Limits the number of folders records returned per page (default to 10) (optional)</param>
        /// <returns>ListFolders200Response</returns>
        public ListFolders200Response ListFolders(Guid agencyId, Guid caseId, string folderId = null, int? offset = null, int? limit = null)
        {
            // Here offset comes before limit, the reverse of ListCaseEvidence. Positional callers
            // moving between the two can swap them silently, because both are int?.
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListFolders200Response> localVarResponse = ListFoldersWithHttpInfo(agencyId, caseId, folderId, offset, limit);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Folders
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="folderId">Filters by direct descendants of a parent folder (optional)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0) (optional)</param>
        /// <param name="limit">Limits the number of folders records returned per page (default to 10) (optional)</param>
        /// <returns>ApiResponse of ListFolders200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<ListFolders200Response> ListFoldersWithHttpInfo(Guid agencyId, Guid caseId, string folderId = null, int? offset = null, int? limit = null)
        {
            // The folder route sits under relationships/folders on v3.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // A null folderId omits the filter. Going by the method docs, the listing then is not
            // narrowed to a parent folder's direct descendants.
            if (folderId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "folderId", folderId));
            }
            // Offset is added before limit. Query order follows this sequence, not the order in
            // ListCaseEvidence.
            if (offset != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }
            // With limit null, the docs give the server default as 10 folders per page.
            if (limit != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // No bearer header is added when the token is null or empty.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListFolders200Response> localVarResponse = this.Client.Get<ListFolders200Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                // "ListFolders" is the name handed to the exception factory.
                Exception exception = ExceptionFactory("ListFolders", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Folders
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="folderId">Filters by direct descendants of a parent folder (optional)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0) (optional)</param>
        /// <param name="limit">Limits the number of folders records returned per page (default to 10) (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListFolders200Response</returns>
        public async System.Threading.Tasks.Task<ListFolders200Response> ListFoldersAsync(Guid agencyId, Guid caseId, string folderId = null, int? offset = null, int? limit = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Argument order (offset, then limit) must match the WithHttpInfoAsync signature.
            Norderio.Partner.Api.Client.Shared.ApiResponse<ListFolders200Response> localVarResponse = await ListFoldersWithHttpInfoAsync(agencyId, caseId, folderId, offset, limit, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Folders
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="folderId">Filters by direct descendants of a parent folder (optional)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0) (optional)</param>
        /// <param name="limit">Limits the number of folders records returned per page (default to 10) (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListFolders200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<ListFolders200Response>> ListFoldersWithHttpInfoAsync(Guid agencyId, Guid caseId, string folderId = null, int? offset = null, int? limit = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // These steps mirror ListFoldersWithHttpInfo. Route and query names must stay in step
            // with it.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // folderId is a string, not a Guid, so no format check is made before sending.
            if (folderId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "folderId", folderId));
            }
            if (offset != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }
            if (limit != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            Norderio.Partner.Api.Client.Shared.ApiResponse<ListFolders200Response> localVarResponse = await this.AsynchronousClient.GetAsync<ListFolders200Response>("/v3/agencies/{agencyId}/cases/{caseId}/relationships/folders", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The exception check follows the awaited call, as elsewhere.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListFolders", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Returns a Case&#39;s Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="title">Search criteria, can be an interpolated string with wildcards &amp; spaces (optional)</param>
        /// <param name="singleSearchBox">Searches for data in any available fields (overridden by other query params) (optional)</param>
        /// <param name="folderId">Filters results to Evidence in the specified folder (optional)</param>
        /// <param name="filter">Filters results to Evidence where the resource has one and only one GPS meta attributes (optional)</param>
        /// <param name="disclosureStatusV2">Filters by the Discloser&#39;s disclosure EvidenceStatus values (optional)</param>
        /// <param name="sharedToRecipients">Filter evidence per shared recipients (optional)</param>
        /// <param name="viewedInAgency">Filter evidence per viewed in agency (optional)</param>
        /// <param name="locationAvailable">Filter evidence per location availability (default to false)</param>
        /// <param name="sort">Comma delimited list of fields to sort by, prepend sort field with (+) for ascending or (-) for descending. Default sort is &#39;-capturedAt&#39; (optional)</param>
        /// <param name="limit">Limits the number of Evidence records returned per page (default to 10) (optional)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0) (optional)</param>
        /// <returns>V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response</returns>
        public V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet(Guid agencyId, Guid caseId, string title = null, string singleSearchBox = null, string folderId = null, string filter = null, string disclosureStatusV2 = null, V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetSharedToRecipientsParameter sharedToRecipients = null, bool? viewedInAgency = null, bool? locationAvailable = null, string sort = null, int? limit = null, int? offset = null)
        {
            // Thirteen positional arguments are forwarded. Several share a type (strings, bool?,
            // int?), so a reorder here would still compile while sending values under the wrong
            // names.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response> localVarResponse = V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetWithHttpInfo(agencyId, caseId, title, singleSearchBox, folderId, filter, disclosureStatusV2, sharedToRecipients, viewedInAgency, locationAvailable, sort, limit, offset);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns a Case&#39;s Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="title">Search criteria, can be an interpolated string with wildcards &amp; spaces (optional)</param>
        /// <param name="singleSearchBox">Searches for data in any available fields (overridden by other query params) (optional)</param>
        /// <param name="folderId">Filters results to Evidence in the specified folder (optional)</param>
        /// <param name="filter">Filters results to Evidence where the resource has one and only one GPS meta attributes (optional)</param>
        /// <param name="disclosureStatusV2">Filters by the Discloser&#39;s disclosure EvidenceStatus values (optional)</param>
        /// <param name="sharedToRecipients">Filter evidence per shared recipients (optional)</param>
        /// <param name="viewedInAgency">Filter evidence per viewed in agency (optional)</param>
        /// <param name="locationAvailable">Filter evidence per location availability (default to false) (optional)</param>
        /// <param name="sort">Comma delimited list of fields to sort by, prepend sort field with (+) for ascending or (-) for descending. Default sort is &#39;-capturedAt&#39; (optional)</param>
        /// <param name="limit">Limits the number of Evidence records returned per page (default to 10) (optional)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0) (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response> V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetWithHttpInfo(Guid agencyId, Guid caseId, string title = null, string singleSearchBox = null, string folderId = null, string filter = null, string disclosureStatusV2 = null, V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetSharedToRecipientsParameter sharedToRecipients = null, bool? viewedInAgency = null, bool? locationAvailable = null, string sort = null, int? limit = null, int? offset = null)
        {
            // This search endpoint is v2 and its route places caseId after case/evidence/cases,
            // not after agencies/{agencyId}/cases.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // title may hold wildcards and spaces. It is passed through ParameterToMultiMap
            // without further handling here, so any escaping is left to the request builder.
            if (title != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "title", title));
            }
            // Per the method docs, other query parameters override singleSearchBox. Setting both
            // leaves the server to resolve the conflict.
            if (singleSearchBox != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "singleSearchBox", singleSearchBox));
            }
            // folderId is sent as a plain string.
            if (folderId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "folderId", folderId));
            }
            // filter is forwarded as given. Its allowed values are not checked on the client.
            if (filter != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "filter", filter));
            }
            // disclosureStatusV2 is a single string. Any multi-value format has to be built by the
            // caller.
            if (disclosureStatusV2 != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "disclosureStatusV2", disclosureStatusV2));
            }
            // sharedToRecipients is an object, not a string. How it appears in the query depends
            // on ParameterToMultiMap's handling of this type.
            if (sharedToRecipients != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "sharedToRecipients", sharedToRecipients));
            }
            // Because viewedInAgency is nullable, a null sends nothing while false is sent
            // explicitly. The two are not the same request.
            if (viewedInAgency != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "viewedInAgency", viewedInAgency));
            }
            // The docs give false as the server default. Passing null leaves the default to the
            // server, while passing false states it outright.
            if (locationAvailable != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "locationAvailable", locationAvailable));
            }
            // sort takes a comma-separated field list with +/- prefixes, for example
            // "-capturedAt,+title". It is sent as one value and not split or validated here.
            if (sort != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "sort", sort));
            }
            // Null limit falls back to the server default page size.
            if (limit != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "limit", limit));
            }
            // offset is a record count. Page 2 of 10-record pages is offset 10.
            if (offset != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "offset", offset));
            }

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header depends only on a non-empty token, the same as the other
                // endpoints.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response> localVarResponse = this.Client.Get<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response>("/v2/agencies/{agencyId}/case/evidence/cases/{caseId}", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                // The factory receives the full generated operation name. Custom factories that
                // key on it must use this exact string.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Returns a Case&#39;s Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="title">Search criteria, can be an interpolated string with wildcards &amp; spaces (optional)</param>
        /// <param name="singleSearchBox">Searches for data in any available fields (overridden by other query params) (optional)</param>
        /// <param name="folderId">Filters results to Evidence in the specified folder (optional)</param>
        /// <param name="filter">Filters results to Evidence where the resource has one and only one GPS meta attributes (optional)</param>
        /// <param name="disclosureStatusV2">Filters by the Discloser&#39;s disclosure EvidenceStatus values (optional)</param>
        /// <param name="sharedToRecipients">Filter evidence per shared recipients (optional)</param>
        /// <param name="viewedInAgency">Filter evidence per viewed in agency (optional)</param>
        /// <param name="locationAvailable">Filter evidence per location availability (default to false) (optional)</param>
        /// <param name="sort">Comma delimited list of fields to sort by, prepend sort field with (+) for ascending or (-) for descending. Default sort is &#39;-capturedAt&#39; (optional)</param>
        /// <param name="limit">Limits the number of Evidence records returned per page (default to 10) (optional)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0) (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response</returns>
        public async System.Threading.Tasks.Task<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response> V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetAsync(Guid agencyId, Guid caseId, string title = null, string singleSearchBox = null, string folderId = null, string filter = null, string disclosureStatusV2 = null, V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetSharedToRecipientsParameter sharedToRecipients = null, bool? viewedInAgency = null, bool? locationAvailable = null, string sort = null, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // All filters and the token are forwarded positionally. The ordering concern that
            // applies to the synchronous wrapper applies here too.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response> localVarResponse = await V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetWithHttpInfoAsync(agencyId, caseId, title, singleSearchBox, folderId, filter, disclosureStatusV2, sharedToRecipients, viewedInAgency, locationAvailable, sort, limit, offset, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Returns a Case&#39;s Evidence
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="title">Search criteria, can be an interpolated string with wildcards &amp; spaces (optional)</param>
        /// <param name="singleSearchBox">Searches for data in any available fields (overridden by other query params) (optional)</param>
        /// <param name="folderId">Filters results to Evidence in the specified folder (optional)</param>
        /// <param name="filter">Filters results to Evidence where the resource has one and only one GPS meta attributes (optional)</param>
        /// <param name="disclosureStatusV2">Filters by the Discloser&#39;s disclosure EvidenceStatus values (optional)</param>
        /// <param name="sharedToRecipients">Filter evidence per shared recipients (optional)</param>
        /// <param name="viewedInAgency">Filter evidence per viewed in agency (optional)</param>
        /// <param name="locationAvailable">Filter evidence per location availability (default to false) (optional)</param>
        /// <param name="sort">Comma delimited list of fields to sort by, prepend sort field with (+) for ascending or (-) for descending. Default sort is &#39;-capturedAt&#39; (optional)</param>
        /// <param name="limit">Limits the number of Evidence records returned per page (default to 10) (optional)</param>
        /// <param name="offset">Begins pagination at the specified offset (default to 0) (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response>> V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetWithHttpInfoAsync(Guid agencyId, Guid caseId, string title = null, string singleSearchBox = null, string folderId = null, string filter = null, string disclosureStatusV2 = null, V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGetSharedToRecipientsParameter sharedToRecipients = null, bool? viewedInAgency = null, bool? locationAvailable = null, string sort = null, int? limit = null, int? offset = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // These steps mirror the synchronous search. Every query name and the route must stay
            // identical between the two.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // Only null skips a filter. Empty strings are still sent.
            if (title != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "title", title));
            }
            if (singleSearchBox != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "singleSearchBox", singleSearchBox));
            }
            if (folderId != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "folderId", folderId));
            }
            if (filter != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "filter", filter));
            }
            if (disclosureStatusV2 != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "disclosureStatusV2", disclosureStatusV2));
            }
            // The object-typed parameter is formatted by ParameterToMultiMap, the same as in the
            // synchronous path.
            if (sharedToRecipients != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "sharedToRecipients", sharedToRecipients));
            }
            // Null and false stay distinct here as well: only a non-null bool is sent.
            if (viewedInAgency != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "viewedInAgency", viewedInAgency));
            }
            if (locationAvailable != null)
            {
                localVarRequestOptions.QueryParameters.Add(Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToMultiMap("", "locationAvailable", locationAvailable));
            }
            // The sort string goes out unchanged.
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

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response> localVarResponse = await this.AsynchronousClient.GetAsync<V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet200Response>("/v2/agencies/{agencyId}/case/evidence/cases/{caseId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The factory check follows the awaited response.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCaseEvidenceCasesCaseIdGet", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Gets the Case Audit Report
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <returns>FileParameter</returns>
        public FileParameter V2AgenciesAgencyIdCasesCaseIdAuditPdfGet(Guid agencyId, Guid caseId)
        {
            // The return is a FileParameter wrapping the PDF, not a parsed model.
            Norderio.Partner.Api.Client.Shared.ApiResponse<FileParameter> localVarResponse = V2AgenciesAgencyIdCasesCaseIdAuditPdfGetWithHttpInfo(agencyId, caseId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Gets the Case Audit Report
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <returns>ApiResponse of FileParameter</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<FileParameter> V2AgenciesAgencyIdCasesCaseIdAuditPdfGetWithHttpInfo(Guid agencyId, Guid caseId)
        {
            // The audit report route is v2.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // The Accept header asks for PDF, not JSON. Changing it to JSON would not fit a
            // FileParameter result.
            string[] _accepts = new string[] {
                "application/pdf"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // No bearer header is added without a token, the same as the JSON endpoints.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<FileParameter> localVarResponse = this.Client.Get<FileParameter>("/v2/agencies/{agencyId}/cases/{caseId}/audit/pdf", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                // The operation name given to the exception factory is the generated route name.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAuditPdfGet", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Gets the Case Audit Report
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of FileParameter</returns>
        public async System.Threading.Tasks.Task<FileParameter> V2AgenciesAgencyIdCasesCaseIdAuditPdfGetAsync(Guid agencyId, Guid caseId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // The PDF body is returned without status or headers. Use the WithHttpInfo form to see
            // the content headers.
            Norderio.Partner.Api.Client.Shared.ApiResponse<FileParameter> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdAuditPdfGetWithHttpInfoAsync(agencyId, caseId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Gets the Case Audit Report
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Discover agency ID</param>
        /// <param name="caseId">Norderio Case ID</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (FileParameter)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<FileParameter>> V2AgenciesAgencyIdCasesCaseIdAuditPdfGetWithHttpInfoAsync(Guid agencyId, Guid caseId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // These steps mirror the synchronous PDF download. Keep the PDF Accept header in both.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // PDF is the only accepted type, matching the synchronous path.
            string[] _accepts = new string[] {
                "application/pdf"
            };

            // to determine the Accept header
            String localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter

            // authentication (bearerAuth) required
            // bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            Norderio.Partner.Api.Client.Shared.ApiResponse<FileParameter> localVarResponse = await this.AsynchronousClient.GetAsync<FileParameter>("/v2/agencies/{agencyId}/cases/{caseId}/audit/pdf", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Errors for the PDF download go through the same factory after the response arrives.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAuditPdfGet", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

    }
}
