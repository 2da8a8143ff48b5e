using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Newtonsoft.Json;
using Norderio.Partner.Api.Client.Eforms.Model;

namespace Norderio.Partner.Api.Client.Eforms.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class DiscoverApi : IDisposable, IDiscoverApi, IDiscoverApiSync, IApiAccessor, IDiscoverApiAsync
    {
        private bool _isDisposed;

        /// <summary>
        /// Gets or sets the API client.
        /// </summary>
        /// <value>The API client<see cref="Shared.ApiClient"/></value>
        public Shared.ApiClient ApiClient { get; set; }

        public IAsynchronousClient AsynchronousClient { get; set; }

        public ISynchronousClient Client { get; set; }

        /// <summary>
        /// The base path is read from Configuration on each call. Replacing Configuration later
        /// changes the result, but not the address an already built ApiClient uses.
        /// </summary>
        public String GetBasePath()
        {
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the IReadableConfiguration</value>
        /// <remarks>
        /// <see cref="IReadableConfiguration"/>
        /// </remarks>
        public IReadableConfiguration Configuration { get; set; }

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Shared.ExceptionFactory ExceptionFactory
        {
            get
            {
                // The getter refuses a multicast delegate because each call site invokes the
                // factory once and uses the single exception it returns. With several targets
                // combined, only the last target's result would be seen.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            set { _exceptionFactory = value; }
        }

        /// <summary>
        /// Until a constructor replaces it, this factory returns null for every response, so no
        /// call would throw on an error status.
        /// </summary>
        private Shared.ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration.Default
        /// </summary>
        /// <returns></returns>
        public DiscoverApi() : this((string) null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using Configuration.Default
        /// </summary>
        /// <param name="basePath">The base path.</param>
        /// <returns></returns>
        public DiscoverApi(String basePath)
        {
            // The explicit base path is merged over GlobalConfiguration.Instance. The
            // parameterless constructor passes null here, and the merge decides what that null
            // means.
            this.Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Configuration { BasePath = basePath }
            );
            // The client is built from the merged base path, not from the raw argument, so a null
            // argument still yields whatever path the merge produced.
            ApiClient = new Shared.ApiClient(this.Configuration.BasePath);
            // One ApiClient instance serves both the synchronous and asynchronous interfaces.
            // Disposing this object therefore closes both.
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class.
        /// </summary>
        /// <returns></returns>
        public DiscoverApi(Shared.Configuration configuration)
        {
            // The null check must run before the merge, which would otherwise receive a null
            // configuration.
            if (configuration == null) throw new ArgumentNullException("configuration");

            this.Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new Shared.ApiClient(this.Configuration.BasePath);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="handler">HTTP Message Handler to use for the client</param>
        public DiscoverApi(HttpClient client, HttpClientHandler handler = null) : this(client, (string)null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="basePath">The base path.</param>
        /// <param name="handler">HTTP Message Handler to use for the client; Use this parameter to specify handler when using base path; For instance if authentication is required</param>
        /// <returns></returns>
        public DiscoverApi(HttpClient client, String basePath, HttpClientHandler handler = null)
        {
            if (client == null) throw new ArgumentNullException("client");

            this.Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                new Configuration { BasePath = basePath }
            );
            // The caller's HttpClient and optional handler are handed to ApiClient, but the
            // ApiClient wrapping them is still disposed by Dispose.
            ApiClient = new Shared.ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        /// <param name="handler">HTTP Message Handler to use for the client</param>
        /// <returns></returns>
        public DiscoverApi(HttpClient client, Shared.Configuration configuration, HttpClientHandler handler = null)
        {
            // Configuration is checked before client, so when both are null the exception names
            // configuration.
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (client == null) throw new ArgumentNullException("client");

            this.Configuration = Shared.Configuration.MergeConfigurations(
                GlobalConfiguration.Instance,
                configuration
            );
            ApiClient = new Shared.ApiClient(client, this.Configuration.BasePath, handler);
            this.Client = this.ApiClient;
            this.AsynchronousClient = this.ApiClient;
            this.ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverApi"/> class
        /// using a Configuration object and client instance.
        /// </summary>
        /// <param name="client">The client interface for synchronous API access.</param>
        /// <param name="asyncClient">The client interface for asynchronous API access.</param>
        /// <param name="configuration">The configuration object.</param>
        public DiscoverApi(ISynchronousClient client, IAsynchronousClient asyncClient, IReadableConfiguration configuration)
        {
            // This constructor never creates ApiClient, so it stays null and Dispose releases
            // nothing. The caller keeps ownership of both clients it passes in.
            if (client == null) throw new ArgumentNullException("client");
            if (asyncClient == null) throw new ArgumentNullException("asyncClient");
            if (configuration == null) throw new ArgumentNullException("configuration");

            this.Client = client;
            this.AsynchronousClient = asyncClient;
            // The configuration is used exactly as given, without merging in
            // GlobalConfiguration.Instance, unlike the other constructors.
            this.Configuration = configuration;
            this.ExceptionFactory = Shared.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Disposes resources if they were created by us
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, but this still stops one declared in a subclass from
            // running after an explicit Dispose.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Code to release the unmanaged resources
        /// </summary>
        protected virtual void Dispose(bool disposing) 
        {
            // Repeated Dispose calls are harmless because the flag is checked before any release
            // and set afterwards.
            if (!this._isDisposed)
            {
                // The owned ApiClient is only touched on an explicit Dispose. The finalizer path
                // (disposing false) leaves managed objects alone.
                if (disposing)
                {
                    if(this.ApiClient != null)
                        this.ApiClient.Dispose();
                }

                this._isDisposed = true;
            }
        }

        /// <summary>
        /// Returns details about a completed form 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">LE ORI or EORI of the recipient of the shared form or statement </param>
        /// <param name="formId">The server identifier of the form instance </param>
        /// <param name="evidenceId">The unique Norderio identifier of the original evidence </param>
        /// <returns>GetCompletedForm200Response</returns>
        public Eforms.Model.GetCompletedForm200Response GetCompletedForm(Guid agencyId, Guid formId, Guid evidenceId)
        {
            // Only the deserialized body is returned. Status code and headers are dropped, so
            // callers that need them must use the WithHttpInfo variant.
            Shared.ApiResponse<Eforms.Model.GetCompletedForm200Response> localVarResponse = GetCompletedFormWithHttpInfo(agencyId, formId, evidenceId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns details about a completed form 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">LE ORI or EORI of the recipient of the shared form or statement </param>
        /// <param name="formId">The server identifier of the form instance </param>
        /// <param name="evidenceId">The unique Norderio identifier of the original evidence </param>
        /// <returns>ApiResponse of GetCompletedForm200Response</returns>
        public Shared.ApiResponse<Eforms.Model.GetCompletedForm200Response> GetCompletedFormWithHttpInfo(Guid agencyId, Guid formId, Guid evidenceId)
        {
            // A fresh options object is built per call, so headers and parameters never leak from
            // one request into another.
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            // to determine the Content-Type header
            string[] _contentTypes = new string[] {
            };
            // The list is empty because these GET requests carry no body. A Content-Type header is
            // added only when the helper returns a non-null value.
            string localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                    "application/json"
                };
            string localVarHttpHeaderAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Each key must match a placeholder in the path template below, for example {formId}.
            // A mismatched name would leave the placeholder unfilled.
            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("formId", Shared.ClientUtils.ParameterToString(formId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            // make the HTTP request
            Shared.ApiResponse<Eforms.Model.GetCompletedForm200Response> localVarResponse = this.Client.Get<Eforms.Model.GetCompletedForm200Response> ("/discover/v1/agenc/{agencyId}/completed-forms/{formId}/{evidenceId}", localVarRequestOptions, this.Configuration);
            // The setter accepts null. When the factory is null, every response, including error
            // responses, is returned to the caller without any check.
            if (ExceptionFactory != null)
            {
                // The operation name passed here is the only thing that tells a shared factory
                // which endpoint produced the response. Keep it matching the method name.
                Exception exception = ExceptionFactory("GetCompletedForm", localVarResponse);
                // A null result from the factory means the response is accepted. Anything else is
                // thrown as-is, before the response reaches the caller.
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Returns details about a completed form 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">LE ORI or EORI of the recipient of the shared form or statement </param>
        /// <param name="formId">The server identifier of the form instance </param>
        /// <param name="evidenceId">The unique Norderio identifier of the original evidence </param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of GetCompletedForm200Response</returns>
        public async System.Threading.Tasks.Task<Eforms.Model.GetCompletedForm200Response> GetCompletedFormAsync(Guid agencyId, Guid formId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) lets the continuation run without the captured synchronization
            // context. This avoids a deadlock when a caller blocks on the task from a UI or
            // request thread.
            Shared.ApiResponse<Eforms.Model.GetCompletedForm200Response> localVarResponse = await GetCompletedFormWithHttpInfoAsync(agencyId, formId, evidenceId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns details about a completed form 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">LE ORI or EORI of the recipient of the shared form or statement </param>
        /// <param name="formId">The server identifier of the form instance </param>
        /// <param name="evidenceId">The unique Norderio identifier of the original evidence </param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetCompletedForm200Response)</returns>
        public async System.Threading.Tasks.Task<Shared.ApiResponse<Eforms.Model.GetCompletedForm200Response>> GetCompletedFormWithHttpInfoAsync(Guid agencyId, Guid formId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            // to determine the Content-Type header
            string[] _contentTypes = new string[] {
            };
            string localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/json"
            };
            string localVarHttpHeaderAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            localVarRequestOptions.PathParameters.Add("agencyId", Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("formId", Shared.ClientUtils.ParameterToString(formId)); // path parameter
            localVarRequestOptions.PathParameters.Add("evidenceId", Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

            // make the HTTP request

            var localVarResponse = await this.AsynchronousClient.GetAsync<Eforms.Model.GetCompletedForm200Response>("/discover/v1/agenc/{agencyId}/completed-forms/{formId}/{evidenceId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetCompletedForm", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Returns a list of completed forms (could be multiple of the same template_id)
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner specific identification </param>
        /// <param name="evidenceId">The unique Norderio identifier of the original evidence </param>
        /// <returns>ListCompletedForms200Response</returns>
        public Eforms.Model.ListCompletedForms200Response ListCompletedForms(Guid partnerId, Guid evidenceId)
        {
            Shared.ApiResponse<Eforms.Model.ListCompletedForms200Response> localVarResponse = ListCompletedFormsWithHttpInfo(partnerId, evidenceId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns a list of completed forms (could be multiple of the same template_id)
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner specific identification </param>
        /// <param name="evidenceId">The unique Norderio identifier of the original evidence </param>
        /// <returns>ApiResponse of ListCompletedForms200Response</returns>
        public Shared.ApiResponse<Eforms.Model.ListCompletedForms200Response> ListCompletedFormsWithHttpInfo(Guid partnerId, Guid evidenceId)
        {
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            // to determine the Content-Type header
            string[] _contentTypes = new string[] {
            };
            string localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                    "application/json"
                };
            string localVarHttpHeaderAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // partnerId fills the {partnerId} placeholder of the completed-forms path below.
            localVarRequestOptions.PathParameters.Add("partnerId", Shared.ClientUtils.ParameterToString(partnerId)); // path parameter
            // Unlike partnerId, evidenceId goes into the query string, not the path. The empty
            // collection format applies because a single Guid is passed.
            localVarRequestOptions.QueryParameters.Add(Shared.ClientUtils.ParameterToMultiMap("", "evidenceId", evidenceId));

            // make the HTTP request
            Shared.ApiResponse<Eforms.Model.ListCompletedForms200Response> localVarResponse = this.Client.Get<Eforms.Model.ListCompletedForms200Response> ("/discover/v1/partners/{partnerId}/completed-forms", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListCompletedForms", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Returns details about completed form (could be multiple of the same template_id)
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner specific identification </param>
        /// <param name="evidenceId">The unique Norderio identifier of the original evidence </param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListCompletedForms200Response</returns>
        public async System.Threading.Tasks.Task<Eforms.Model.ListCompletedForms200Response> ListCompletedFormsAsync(Guid partnerId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same contract as the synchronous version: only Data is returned, and errors surface
            // through the exception factory.
            Shared.ApiResponse<Eforms.Model.ListCompletedForms200Response> localVarResponse = await ListCompletedFormsWithHttpInfoAsync(partnerId, evidenceId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns details about completed form (could be multiple of the same template_id)
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner specific identification </param>
        /// <param name="evidenceId">The unique Norderio identifier of the original evidence </param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListCompletedForms200Response)</returns>
        public async System.Threading.Tasks.Task<Shared.ApiResponse<Eforms.Model.ListCompletedForms200Response>> ListCompletedFormsWithHttpInfoAsync(Guid partnerId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            // to determine the Content-Type header
            string[] _contentTypes = new string[] {
            };
            string localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/json"
            };
            string localVarHttpHeaderAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            localVarRequestOptions.PathParameters.Add("partnerId", Shared.ClientUtils.ParameterToString(partnerId)); // path parameter
            localVarRequestOptions.QueryParameters.Add(Shared.ClientUtils.ParameterToMultiMap("", "evidenceId", evidenceId));

            // make the HTTP request

            var localVarResponse = await this.AsynchronousClient.GetAsync<Eforms.Model.ListCompletedForms200Response>("/discover/v1/partners/{partnerId}/completed-forms", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListCompletedForms", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Returns a list of available form templates for a particular partner 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner specific identification </param>
        /// <returns>ListTemplates200Response</returns>
        public Eforms.Model.ListTemplates200Response ListTemplates(Guid partnerId)
        {
            // Returns only the body. A null body from an accepted response is passed straight
            // through to the caller.
            Shared.ApiResponse<Eforms.Model.ListTemplates200Response> localVarResponse = ListTemplatesWithHttpInfo(partnerId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns a list of available form templates for a particular partner 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner specific identification </param>
        /// <returns>ApiResponse of ListTemplates200Response</returns>
        public Shared.ApiResponse<Eforms.Model.ListTemplates200Response> ListTemplatesWithHttpInfo(Guid partnerId)
        {
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            // to determine the Content-Type header
            string[] _contentTypes = new string[] {
            };
            string localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                    "application/json"
                };
            string localVarHttpHeaderAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // This is the only parameter for the templates call. No query string is sent.
            localVarRequestOptions.PathParameters.Add("partnerId", Shared.ClientUtils.ParameterToString(partnerId)); // path parameter

            // make the HTTP request
            Shared.ApiResponse<Eforms.Model.ListTemplates200Response> localVarResponse = this.Client.Get<Eforms.Model.ListTemplates200Response> ("/discover/v1/partners/{partnerId}/templates", localVarRequestOptions, this.Configuration);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListTemplates", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Returns a list of available form templates for a particular partner 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner specific identification </param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ListTemplates200Response</returns>
        public async System.Threading.Tasks.Task<Eforms.Model.ListTemplates200Response> ListTemplatesAsync(Guid partnerId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            Shared.ApiResponse<Eforms.Model.ListTemplates200Response> localVarResponse = await ListTemplatesWithHttpInfoAsync(partnerId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns a list of available form templates for a particular partner 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Eforms.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="partnerId">Partner specific identification </param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (ListTemplates200Response)</returns>
        public async System.Threading.Tasks.Task<Shared.ApiResponse<Eforms.Model.ListTemplates200Response>> ListTemplatesWithHttpInfoAsync(Guid partnerId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            Shared.RequestOptions localVarRequestOptions = new Shared.RequestOptions();

            // to determine the Content-Type header
            string[] _contentTypes = new string[] {
            };
            string localVarRequestContentType = Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarRequestContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/json"
            };
            string localVarHttpHeaderAccept = Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // authentication (bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            localVarRequestOptions.PathParameters.Add("partnerId", Shared.ClientUtils.ParameterToString(partnerId)); // path parameter

            // make the HTTP request

            var localVarResponse = await this.AsynchronousClient.GetAsync<Eforms.Model.ListTemplates200Response>("/discover/v1/partners/{partnerId}/templates", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ListTemplates", localVarResponse);
                if (exception != null) throw exception;
            }

            return localVarResponse;
        }

    }
}
