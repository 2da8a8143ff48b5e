using System;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Categories.Model;

#nullable enable

namespace Norderio.Partner.Api.Client.Categories.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class DiscoverApi : IDisposable, IDiscoverApi, IDiscoverApiSync, Shared.IApiAccessor, IDiscoverApiAsync
    {
        /// <summary>
        /// Placeholder factory that returns no exception. Every constructor replaces it with
        /// Configuration.DefaultExceptionFactory, so it only applies if a constructor stops doing
        /// that.
        /// </summary>
        private ExceptionFactory? _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration.Default
        /// </summary>
        public DiscoverApi() : this((string?)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration.Default
        /// </summary>
        /// <param name="basePath">The target service's base path in URL format.</param>
        public DiscoverApi(string? basePath)
        {
            // The process-wide GlobalConfiguration.Instance is merged with a configuration holding
            // only this base path. Requests read the merged result, so a null basePath leaves the
            // base path to whatever the merge produces.
            Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Configuration { BasePath = basePath }
            );
            // One ApiClient serves both the synchronous and asynchronous paths. It is built from
            // the merged BasePath, so later changes to Configuration.BasePath do not move it.
            ApiClient = new ApiClient(Configuration.BasePath);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// </summary>
        /// <param name="configuration">An instance of Configuration.</param>
        public DiscoverApi(Shared.Configuration configuration)
        {
            // The null check runs before the merge, so a missing configuration fails here instead
            // of inside MergeConfigurations.
            if (configuration == null) throw new ArgumentNullException("configuration");

            Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new ApiClient(Configuration.BasePath);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="handler">An optional HttpClientHandler for testing or custom configuration.</param>
        public DiscoverApi(System.Net.Http.HttpClient client, System.Net.Http.HttpClientHandler? handler = null) : this(client, (string?)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="basePath">The target service's base path in URL format.</param>
        /// <param name="handler">An optional HttpClientHandler for testing or custom configuration.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public DiscoverApi(System.Net.Http.HttpClient client, string? basePath, System.Net.Http.HttpClientHandler? handler = null)
        {
            if (client == null) throw new ArgumentNullException("client");

            Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Configuration { BasePath = basePath }
            );
            // The caller's HttpClient, and the handler if given, are wrapped rather than created
            // here. Dispose still calls ApiClient.Dispose on this wrapper.
            ApiClient = new ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="configuration">An instance of Configuration.</param>
        /// <param name="handler">An optional HttpClientHandler for testing or custom configuration.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public DiscoverApi(System.Net.Http.HttpClient client, Norderio.Partner.Api.Client.Shared.Configuration configuration, System.Net.Http.HttpClientHandler? handler = null)
        {
            // Configuration is checked before client, so when both are null the exception names
            // "configuration".
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (client == null) throw new ArgumentNullException("client");

            Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new ApiClient(client, Configuration.BasePath, handler);
            this.Client = ApiClient;
            AsynchronousClient = ApiClient;
            ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and clients instances.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">An instance of Configuration.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public DiscoverApi(Shared.ISynchronousClient client, Shared.IAsynchronousClient asyncClient, Shared.IReadableConfiguration configuration)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            // No ApiClient is created in this constructor, so the ApiClient property stays null.
            // Dispose then releases nothing, and the supplied clients remain owned by the caller.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            // The configuration is used as given, without merging with
            // GlobalConfiguration.Instance, unlike the other constructors.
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

        private bool _isDisposed;

        /// <summary>
        /// Dispose resources.
        /// </summary>
        /// <param name="disposing">Boolean to determine if managed resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // _isDisposed is set even when disposing is false. After any call, later calls never
            // dispose ApiClient, so a second Dispose is harmless.
            if(!_isDisposed && disposing)
            {
                // The null-conditional call covers the constructor that takes ISynchronousClient
                // and IAsynchronousClient, where ApiClient is never assigned.
                ApiClient?.Dispose();
            }
            _isDisposed = true;
        }

        /// <summary>
        /// Holder for the client instance.
        /// </summary>
        public ApiClient ApiClient { get; set; }

        /// <summary>
        /// Holder for the asynchronous client instance.
        /// </summary>
        public Shared.IAsynchronousClient AsynchronousClient { get; set; }

        /// <summary>
        /// Holder for the client instance.
        /// </summary>
        public Shared.ISynchronousClient Client { get; set; }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // This reads the stored Configuration: the merged one in most constructors, the
            // caller's one in the client-interface constructor.
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public Shared.IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets or sets the Exception factory.
        /// </summary>
        /// <value>The Exception factory.</value>
        public ExceptionFactory? ExceptionFactory
        {
            get
            {
                // Only one exception can be raised per response, so a multicast delegate is
                // refused here rather than silently using only its last result. The check runs on
                // every read, so each API call can throw InvalidOperationException if a combined
                // delegate was assigned.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            // Null is accepted and turns off exception mapping. The WithHttpInfo methods then
            // return the response as received, whatever its status.
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// List subcategories Get all subcategories and sections for a category. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s UUID.  This categories endpoint path has been versioned. The categories endpoint path versions included are as follows: | Version |  | :--: |  | v1  | (`agencies/{agencyId}/categories/v1`) |  |  | (`agencies/{agencyId}/categories`) |  | With the latest version shown in the last row identified as the current version. If an integration specifies a version of v1, but the agency has opted for a version of v2, then an http `201` will be returned, accompanied by a job ID associated with the request.  To ensure that systems get notified of any URL changes to their subscribed webhooks, users need to verify that the webhook&#39;s URL is updated successfully. To verify webhook&#39;s URL change, Users need to make a success call to get the webhook details from end point (`partners/v1/webhooks/{webhookId}`). To get the webhook details, users need webhook id, which is included in the receiving url they had subscribed to. You can read more about the webhook messages and notifications in the Partner API Webhook Documentation.</param>
        /// <returns>Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response</returns>
        public Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response ListCategories(Guid agencyId)
        {
            // Only the body is returned. Status code and headers are dropped, so callers that need
            // them use ListCategoriesWithHttpInfo.
            Shared.ApiResponse<Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response> localVarResponse = ListCategoriesWithHttpInfo(agencyId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// List subcategories Get all subcategories and sections for a category. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s UUID.  This categories endpoint path has been versioned. The categories endpoint path versions included are as follows: | Version |  | :--: |  | v1  | (`agencies/{agencyId}/categories/v1`) |  |  | (`agencies/{agencyId}/categories`) |  | With the latest version shown in the last row identified as the current version. If an integration specifies a version of v1, but the agency has opted for a version of v2, then an http `201` will be returned, accompanied by a job ID associated with the request.  To ensure that systems get notified of any URL changes to their subscribed webhooks, users need to verify that the webhook&#39;s URL is updated successfully. To verify webhook&#39;s URL change, Users need to make a success call to get the webhook details from end point (`partners/v1/webhooks/{webhookId}`). To get the webhook details, users need webhook id, which is included in the receiving url they had subscribed to. You can read more about the webhook messages and notifications in the Partner API Webhook Documentation.</param>
        /// <returns>ApiResponse of ListCategories200Response</returns>
        public Shared.ApiResponse<Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response> ListCategoriesWithHttpInfo(Guid agencyId)
        {
            // A fresh RequestOptions is built per call, so headers and path values never leak
            // between requests.
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            // The GET sends no body, so no content types are listed. A Content-Type header is
            // added only if the helper still returns a value.
            String[] _contentTypes = new String[] {
            };

            // to determine the Content-Type header
            string? localVarContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);
            }

            // to determine the Accept header
            String[] _accepts = new String[] {
                "application/json"
            };


            // to determine the Accept header
            String localVarHttpHeaderAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Accept is added only when the helper returns a value for the single
            // "application/json" entry.
            if (localVarHttpHeaderAccept != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);
            }

            // set "agencyId" as a path parameter
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId));

            // authentication (`OAuth2` - List Categories),
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The bearer header is added only for a non-empty AccessToken and only if no
                // Authorization header is present. With no token, the request goes out
                // unauthenticated.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response>("/agencies/{agencyId}/categories/v2", localVarRequestOptions, this.Configuration);
            // The property getter is read here, so a multicast factory throws
            // InvalidOperationException before the response is examined. A null result from the
            // factory means the response is returned unchanged.
            if (ExceptionFactory != null)
            {
                // "ListCategories" is the operation name passed to the factory. The async variant
                // passes the same name, so both paths are mapped alike.
                Exception? exception = ExceptionFactory("ListCategories", localVarResponse);
                if (exception != null) throw exception;
            }

            // Without a factory, or when it returns null, the response comes back even for
            // non-success statuses, and Data may then be unset.
            return localVarResponse;
        }

        /// <summary>
        /// List subcategories Get all subcategories and sections for a category. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s UUID.  This categories endpoint path has been versioned. The categories endpoint path versions included are as follows: | Version |  | :--: |  | v1  | (`agencies/{agencyId}/categories/v1`) |  |  | (`agencies/{agencyId}/categories`) |  | With the latest version shown in the last row identified as the current version. If an integration specifies a version of v1, but the agency has opted for a version of v2, then an http `201` will be returned, accompanied by a job ID associated with the request.  To ensure that systems get notified of any URL changes to their subscribed webhooks, users need to verify that the webhook&#39;s URL is updated successfully. To verify webhook&#39;s URL change, Users need to make a success call to get the webhook details from end point (`partners/v1/webhooks/{webhookId}`). To get the webhook details, users need webhook id, which is included in the receiving url they had subscribed to. You can read more about the webhook messages and notifications in the Partner API Webhook Documentation.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response> ListCategoriesAsync(Guid agencyId, System.Threading.CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context, so
            // blocking on this task from such a context does not deadlock on the continuation.
            Shared.ApiResponse<Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response> localVarResponse = await ListCategoriesWithHttpInfoAsync(agencyId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;

        }

        /// <summary>
        /// List subcategories Get all subcategories and sections for a category. 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The agency&#39;s UUID.  This categories endpoint path has been versioned. The categories endpoint path versions included are as follows: | Version |  | :--: |  | v1  | (`agencies/{agencyId}/categories/v1`) |  |  | (`agencies/{agencyId}/categories`) |  | With the latest version shown in the last row identified as the current version. If an integration specifies a version of v1, but the agency has opted for a version of v2, then an http `201` will be returned, accompanied by a job ID associated with the request.  To ensure that systems get notified of any URL changes to their subscribed webhooks, users need to verify that the webhook&#39;s URL is updated successfully. To verify webhook&#39;s URL change, Users need to make a success call to get the webhook details from end point (`partners/v1/webhooks/{webhookId}`). To get the webhook details, users need webhook id, which is included in the receiving url they had subscribed to. You can read more about the webhook messages and notifications in the Partner API Webhook Documentation.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response)</returns>
        public async System.Threading.Tasks.Task<Shared.ApiResponse<Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response>> ListCategoriesWithHttpInfoAsync(Guid agencyId, System.Threading.CancellationToken cancellationToken = default)
        {
            // Built the same way as the synchronous path. Any change to headers, path or auth here
            // must be mirrored in ListCategoriesWithHttpInfo.
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            String[] _contentTypes = new String[] {
            };

            // to determine the Content-Type header
            string? localVarContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);
            }

            // to determine the Accept header
            String[] _accepts = new String[] {
                "application/json"
            };


            // to determine the Accept header
            String localVarHttpHeaderAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
            {
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);
            }

            // set "agencyId" as a path parameter
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId));

            // authentication (`OAuth2` - List Categories),
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The same token rule as the synchronous call: non-empty AccessToken and no
                // existing Authorization header.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Categories.Model.ListCategories200Response>("/agencies/{agencyId}/categories/v2", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The cancellation token reaches only GetAsync. Once the response is back, the factory
            // check and any throw run regardless of cancellation.
            if (ExceptionFactory != null)
            {
                Exception? exception = ExceptionFactory("ListCategories", localVarResponse);
                if (exception != null) throw exception;
            }

            // The route template "/agencies/{agencyId}/categories/v2" is fixed in both paths, and
            // its placeholder must match the "agencyId" path parameter key for substitution.
            return localVarResponse;
        }

    }
}
