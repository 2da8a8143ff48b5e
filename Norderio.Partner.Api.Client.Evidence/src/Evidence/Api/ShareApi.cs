using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, IApiAccessor, IShareApiAsync
    {
        private bool _isDisposed;
        /// <summary>
        /// Starts as a no-op that returns null so no exception is raised before a constructor
        /// assigns the default factory. Every constructor shown replaces it.
        /// </summary>
        private ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Gets or sets the API Client
        /// </summary>
        public ApiClient ApiClient { get; set; }
        /// <summary>
        /// Gets or sets the asynchronous client
        /// </summary>
        public IAsynchronousClient AsynchronousClient { get; set; }
        /// <summary>
        /// Gets or sets the synchronous client.
        /// </summary>
        public ISynchronousClient Client { get; set; }
        /// <summary>
        /// Returns the current BasePath
        /// </summary>
        /// <returns>BasePath</returns>
        public String GetBasePath()
        {
            return this.Configuration.BasePath;
        }
        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        public IReadableConfiguration Configuration { get; set; }
        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Norderio.Partner.Api.Client.Shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                // Only a single-target delegate is allowed. A multicast factory would return just
                // the last handler's exception and silently drop the others, so the getter refuses
                // it. Every request reads this property, so the check runs on each call, not only
                // when the factory is assigned.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException(StringTable.Get(65080));
                }
                // A null factory is allowed. Callers test for null and then skip error mapping
                // entirely.
                return _exceptionFactory;
            }
            // The setter does not check the invocation list. A combined delegate is stored as
            // given and only rejected the next time it is read.
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi" /> class.
        /// </summary>
        /// <returns></returns>
        public ShareApi() : this((string)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi" /> class.
        /// </summary>
        /// <param name="basePath">The base path.</param>
        /// <returns></returns>
        public ShareApi(string basePath)
        {
            // Process-wide defaults from GlobalConfiguration are merged with a configuration
            // carrying only this base path. A null basePath leaves the merged BasePath to whatever
            // the merge produces from the global instance.
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Configuration { BasePath = basePath }
            );
            // The merged BasePath is used, not the raw argument, so the client and Configuration
            // agree on the host.
            ApiClient apiClient = new ApiClient(this.Configuration.BasePath);
            this.ApiClient = apiClient;
            // One ApiClient serves as both the sync and async client. Disposing it therefore ends
            // both.
            this.Client = apiClient;
            this.AsynchronousClient = apiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi" /> class
        /// using Configuration object
        /// </summary>
        /// <param name="configuration">An instance of Configuration</param>
        /// <returns></returns>
        public ShareApi(Configuration configuration)
        {
            // Checked before merging, so a null argument never reaches MergeConfigurations.
            if (configuration == null) throw new ArgumentNullException(StringTable.Get(65411));

            // The caller's configuration is layered over the global one, not used as is. Later
            // changes to the caller's object are not seen, because only the merge result is kept.
            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient apiClient = new ApiClient(this.Configuration.BasePath);
            this.ApiClient = apiClient;
            this.Client = apiClient;
            this.AsynchronousClient = apiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi" /> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public ShareApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            // All three dependencies are required because every request method uses Configuration,
            // and either Client or AsynchronousClient.
            if (client == null) throw new ArgumentNullException(StringTable.Get(65497));
            if (asyncClient == null) throw new ArgumentNullException(StringTable.Get(65490));
            if (configuration == null) throw new ArgumentNullException(StringTable.Get(65478));

            // No ApiClient is created here, so ApiClient stays null. Dispose then releases
            // nothing, and the passed clients stay owned by the caller.
            this.Client = client;
            this.AsynchronousClient = asyncClient;
            // Stored without merging with GlobalConfiguration, unlike the other constructors.
            this.Configuration = configuration;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            // Managed disposal happens first. Suppressing finalization afterwards means a
            // finalizer never runs Dispose(false) for an object that has already been cleaned up.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi" /> class
        /// using a client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="handler">Optional HttpClientHandler. Only used to setup the ApiClient. Is disposed upon API client disposal if created.</param>
        public ShareApi(System.Net.Http.HttpClient client, System.Net.Http.HttpClientHandler handler = null) : this(client, (string)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi" /> class
        /// using a client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="basePath">The base path.</param>
        /// <param name="handler">Optional HttpClientHandler. Only used to setup the ApiClient. Is disposed upon API client disposal if created.</param>
        public ShareApi(System.Net.Http.HttpClient client, string basePath, System.Net.Http.HttpClientHandler handler = null)
        {
            // Only the HttpClient is required. A null handler is accepted and passed through to
            // ApiClient.
            if (client == null) throw new ArgumentNullException(StringTable.Get(65525));

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Configuration { BasePath = basePath }
            );
            // Wraps the caller's HttpClient. Per the parameter docs, the handler is only used to
            // set up the ApiClient and is disposed with the API client if it was created.
            ApiClient apiClient = new ApiClient(client, this.Configuration.BasePath, handler);
            this.ApiClient = apiClient;
            this.Client = apiClient;
            this.AsynchronousClient = apiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareApi" /> class
        /// using a client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        /// <param name="handler">Optional HttpClientHandler. Only used to setup the ApiClient. Is disposed upon API client disposal if created.</param>
        public ShareApi(System.Net.Http.HttpClient client, Configuration configuration, System.Net.Http.HttpClientHandler handler = null)
        {
            // The configuration is checked before the client, so when both are null the
            // configuration error is the one reported.
            if (configuration == null) throw new ArgumentNullException(StringTable.Get(65518));
            if (client == null) throw new ArgumentNullException(StringTable.Get(65504));

            this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient apiClient = new ApiClient(client, this.Configuration.BasePath, handler);
            this.ApiClient = apiClient;
            this.Client = apiClient;
            this.AsynchronousClient = apiClient;
            this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // ApiClient is released only on an explicit Dispose, never from a finalizer path,
            // where managed objects may already be gone.
            if (disposing)
            {
                // The flag makes repeated Dispose calls release the ApiClient at most once.
                if (!this._isDisposed)
                {
                    // ApiClient is null when the instance was built from caller-supplied client
                    // interfaces, so the null-conditional skips disposal there.
                    this.ApiClient?.Dispose();
                }
            }
            // Set even when disposing is false, so a later explicit Dispose will not touch
            // ApiClient.
            this._isDisposed = true;
        }

        /// <summary>
        /// Get the external access list for evidence. Retrieves the list of agencies that are authorized to access the evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique public ID of the agency providing evidence.</param>
        /// <param name="evidenceId">The unique public ID of the evidence.</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGet(Guid agencyId, Guid evidenceId)
        {
            // Only the body is returned. Status code and headers are discarded, so use the
            // WithHttpInfo variant when they matter.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGetWithHttpInfo(agencyId, evidenceId);
            // Data can be null if the response had no body. Error statuses only throw when
            // ExceptionFactory produces an exception.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get the external access list for evidence. Retrieves the list of agencies that are authorized to access the evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique public ID of the agency providing evidence.</param>
        /// <param name="evidenceId">The unique public ID of the evidence.</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGetWithHttpInfo(Guid agencyId, Guid evidenceId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // This GET sends no body, so there are no content types to offer.
            String[] _contentTypes = new String[] {
            };

            // to determine the Accept header
            String[] _accepts = new String[] {
                StringTable.Get(65024)
            };


            String localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The Content-Type header is added only when a type was selected. With the empty list
            // above the selector may yield null, and the null check keeps a null header value out
            // of the request.
            if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add(StringTable.Get(65135), localVarContentType);

            String localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Same null guard for the Accept header.
            if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add(StringTable.Get(65122), localVarAccept);

            // Guids are formatted through ParameterToString so the path placeholders use the same
            // formatting as other parameters.
            localVarRequestOptions.PathParameters.Add(StringTable.Get(65115), Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add(StringTable.Get(65106), Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            // The bearer-style header is added only when a token is configured and no such header
            // was already placed in the options. An empty or null token sends the request
            // unauthenticated.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) &&
                !localVarRequestOptions.HeaderParameters.ContainsKey(StringTable.Get(65095)))
            {
                localVarRequestOptions.HeaderParameters.Add(StringTable.Get(65095), StringTable.Get(65209) + this.Configuration.AccessToken);
            }


            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>(StringTable.Get(65201), localVarRequestOptions, this.Configuration);
            // When the factory is null, failed responses are returned to the caller instead of
            // thrown.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets the factory say which call failed.
                Exception exception = ExceptionFactory(StringTable.Get(65262), localVarResponse);
                if (exception != null) throw exception;
            }

            // Returned whenever the factory yields no exception, including for non-success
            // statuses the factory chose to ignore.
            return localVarResponse;
        }

        /// <summary>
        /// Get the external access list for evidence. Retrieves the list of agencies that are authorized to access the evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique public ID of the agency providing evidence.</param>
        /// <param name="evidenceId">The unique public ID of the evidence.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGetWithHttpInfoAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default)
        {
            // Builds the same request as the sync variant. Keep both in step when changing headers
            // or path parameters.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            String[] _contentTypes = new String[] {
            };

            // to determine the Accept header
            String[] _accepts = new String[] {
                StringTable.Get(65024)
            };


            String localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add(StringTable.Get(65135), localVarContentType);

            String localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add(StringTable.Get(65122), localVarAccept);

            localVarRequestOptions.PathParameters.Add(StringTable.Get(65115), Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add(StringTable.Get(65106), Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) &&
                !localVarRequestOptions.HeaderParameters.ContainsKey(StringTable.Get(65095)))
            {
                localVarRequestOptions.HeaderParameters.Add(StringTable.Get(65095), StringTable.Get(65209) + this.Configuration.AccessToken);
            }


            // make the HTTP request

            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>(StringTable.Get(65201), localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Error mapping runs after the await completes. Cancellation surfaces from GetAsync
            // itself before this point.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory(StringTable.Get(65262), localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Get the access list for evidence. Retrieves the list of agencies that are authorized to access the evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique public ID of the owner agency of the evidence.</param>
        /// <param name="evidenceId">The unique public ID of the evidence.</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet(Guid agencyId, Guid evidenceId)
        {
            // Body-only wrapper. Status and headers are dropped as in the external variant.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGetWithHttpInfo(agencyId, evidenceId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get the access list for evidence. Retrieves the list of agencies that are authorized to access the evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique public ID of the owner agency of the evidence.</param>
        /// <param name="evidenceId">The unique public ID of the evidence.</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGetWithHttpInfo(Guid agencyId, Guid evidenceId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            String[] _contentTypes = new String[] {
            };

            // to determine the Accept header
            String[] _accepts = new String[] {
                StringTable.Get(63796)
            };


            String localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add(StringTable.Get(63779), localVarContentType);

            String localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add(StringTable.Get(63766), localVarAccept);

            localVarRequestOptions.PathParameters.Add(StringTable.Get(63759), Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add(StringTable.Get(63750), Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            // Authorization is applied only when a token exists and the header is not already set,
            // matching the other operations.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) &&
                !localVarRequestOptions.HeaderParameters.ContainsKey(StringTable.Get(63867)))
            {
                localVarRequestOptions.HeaderParameters.Add(StringTable.Get(63867), StringTable.Get(63853) + this.Configuration.AccessToken);
            }


            // make the HTTP request
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = this.Client.Get<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>(StringTable.Get(63845), localVarRequestOptions, this.Configuration);
            // A null factory disables error mapping for this call.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory(StringTable.Get(63915), localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Delete the access list for evidence. Removes the list of user IDs from the access list for the evidence.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">The unique public ID of the owner agency of the evidence.</param>
        /// <param name="evidenceId">The unique public ID of the evidence.</param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest">The external agency IDs and user IDs.  there is a limit on the number of public ids this endpoint can remove our list (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDelete(Guid agencyId, Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest))
        {
            // The request body is optional and defaults to null. Whether a null body is accepted
            // is decided by the WithHttpInfo method and the server. Only the response body is
            // returned.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersDeleteRequest);
            return localVarResponse.Data;
        }
    }
}
