using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api;

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi
    {
    /// <summary>
    /// Add Tag to Specified Evidence Asynchronously Configure and submit a job to add an Agency Tag to specific Evidence assets uploaded by your agency.Each job will create a separate row in the response with a corresponding executionId for individual tracking.To retrieve the status of the job, use the &#x60;executionId&#x60; to query the **Execution Status** endpoint.
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId">agencyId</param>
    /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest"></param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of Object(void)</returns>
    public async System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceTagsAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
    {
        // Any response data is discarded; callers that need the status code, headers or the
        // executionId rows from the job submission must call the WithHttpInfo variant instead.
        await V2AgenciesAgencyIdEvidenceTagsAsyncPostWithHttpInfoAsync(agencyId, v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest, cancellationToken).ConfigureAwait(false);
    }
        /// <summary>
        /// Organize a batch of evidence by relationships Asynchronously Configure and submit a job to organize a batch of evidence by relationships. Each job will create a separate row in the response with a corresponding &#x60;executionId&#x60; for individual tracking. To retrieve the status of the job, use the &#x60;executionId&#x60; to query the **Execution Status** endpoint.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">agencyId</param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Object(void)</returns>
        public async System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // The response is discarded here as well; only an exception from the exception factory
            // or from the transport reaches the caller.
            await V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfoAsync(agencyId, v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Update Managed Metadata for Specified Evidence Asynchronously Configure and submit a job to add or remove Managed Metadata from Evidence assets. Each job will create a separate row in the response with a corresponding &#x60;executionId&#x60; for individual tracking. To retrieve the status of the job, use the &#x60;executionId&#x60; to query the **Execution Status** endpoint.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">agencyId</param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Object(void)</returns>
        public async System.Threading.Tasks.Task V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Like the other two wrappers, this await uses ConfigureAwait(false), so it does not
            // resume on the caller's captured context and does not need that context's thread
            // when callers block on the returned task under a single-threaded context.
            await V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfoAsync(agencyId, v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Organize a batch of evidence by relationships Asynchronously Configure and submit a job to organize a batch of evidence by relationships. Each job will create a separate row in the response with a corresponding &#x60;executionId&#x60; for individual tracking. To retrieve the status of the job, use the &#x60;executionId&#x60; to query the **Execution Status** endpoint.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">agencyId</param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // New options per call, so the Authorization check below sees only headers set for
            // this request.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] contentTypes = new string[] {
                    "application/vnd.api+json"
                };
            string[] acceptTypes = new string[] {
                };
            string contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            string accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(acceptTypes);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            // path parameter
            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter

            // The batch request is attached unvalidated; any rules on its categories are enforced
            // only by the model or the server.
            requestOptions.Data = v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest;

            // authentication (bearerAuth) required
            // http bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Same rule as the other endpoints: only add the bearer header when a token exists
                // and no Authorization header is already present.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var response = await this.AsynchronousClient.PostAsync<object>("/v2/agencies/{agency_id}/evidence/relationships/categories/async", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (this.ExceptionFactory != null)
            {
                // The string passed here names the operation for the factory's error message; it
                // must stay in step with the method name if the method is renamed.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPost", response);
                if (exception != null) throw exception;
            }
            // The raw response is returned for callers that track the job through its executionId.
            return response;
        }

        /// <summary>
        /// Update Managed Metadata for Specified Evidence Asynchronously Configure and submit a job to add or remove Managed Metadata from Evidence assets. Each job will create a separate row in the response with a corresponding &#x60;executionId&#x60; for individual tracking. To retrieve the status of the job, use the &#x60;executionId&#x60; to query the **Execution Status** endpoint.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Evidence.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">agencyId</param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfoAsync(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Per-call options; reusing one across calls would make the header Add calls throw on
            // duplicate keys.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] contentTypes = new string[] {
                    "application/vnd.api+json"
                };
            string[] acceptTypes = new string[] {
                };
            string contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(contentTypes);
            if (contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", contentType);

            string accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(acceptTypes);
            if (accept != null)
                requestOptions.HeaderParameters.Add("Accept", accept);

            // path parameter
            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter

            // Add and remove operations both travel in this single body; this method does not
            // separate them.
            requestOptions.Data = v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest;

            // authentication (bearerAuth) required
            // http bearer authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Skipped when the token is empty, so an unconfigured client sends the request
                // unauthenticated and relies on the server to reject it.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var response = await this.AsynchronousClient.PostAsync<object>("/v2/agencies/{agency_id}/evidence/managed-metadata/async", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (this.ExceptionFactory != null)
            {
                // The operation name given to the factory must match this endpoint so errors
                // identify the managed-metadata submission, not one of the sibling jobs.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPost", response);
                if (exception != null) throw exception;
            }

            // Returned even for error statuses when the factory does not produce an exception.
            return response;
        }

    }
