using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Shared;

using System;
using System.Net.Http;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi, IManageApiSync, IApiAccessor, IManageApiAsync
    {

        /// <summary>
        /// Allows **_3rd Party_** developers to remove evidence from a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier for the agency</param>
        /// <param name="caseId">Unique identifier for the case</param>
        /// <param name="addEvidenceToCaseRequest">object that contains the evidence to be removed from the case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddEvidenceToCase200Response</returns>
        public async System.Threading.Tasks.Task<AddEvidenceToCase200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteAsync(Guid agencyId, Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest, CancellationToken cancellationToken = default)
        {
            // Despite the model names, this call removes evidence; the AddEvidenceToCase types are
            // reused for the delete request and response.
            ApiResponse<AddEvidenceToCase200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfoAsync(agencyId, caseId, addEvidenceToCaseRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Allows **_3rd Party_** developers to remove evidence from a case
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier for the agency</param>
        /// <param name="caseId">Unique identifier for the case</param>
        /// <param name="addEvidenceToCaseRequest">object that contains the evidence to be removed from the case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (AddEvidenceToCase200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<AddEvidenceToCase200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDeleteWithHttpInfoAsync(Guid agencyId, Guid caseId, AddEvidenceToCaseRequest addEvidenceToCaseRequest, CancellationToken cancellationToken = default)
        {
            // A fresh options object per call keeps headers and path values from carrying over
            // between requests on the same instance.
            RequestOptions requestOptions = new RequestOptions();

            // This endpoint uses plain JSON, whereas the subject-relationship post uses the
            // JSON:API media type.
            string[] _contentTypes = new string[] {
                "application/json"
            };
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/json"
            };
            string localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Path values are stored by name and later substituted into the route template's
            // {agencyId} and {caseId} placeholders, so these keys must match the template exactly.
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", ClientUtils.ParameterToString(caseId)); // path parameter
            // The request model is attached unserialised; the asynchronous client turns it into
            // the request body, which for a DELETE still carries the evidence to remove.
            requestOptions.Data = addEvidenceToCaseRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is added only when it is non-empty and no Authorization header is
                // already in the request options. An empty or null AccessToken means the request
                // goes out unsigned.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.DeleteAsync<AddEvidenceToCase200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/evidence", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Without an ExceptionFactory, error statuses are not thrown here; the caller receives
            // the ApiResponse and must inspect it.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here lets the factory tell endpoints apart when
                // building its exception.
                Exception _exception = this.ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsEvidenceDelete", localVarResponse);
                // The factory may return null for a response it accepts, in which case the
                // response is returned normally.
                if (_exception != null)
                {
                    throw _exception;
                }
            }

            // The full response, including status and headers, is returned so callers can inspect
            // non-exception failures.
            return localVarResponse;
        }

        /// <summary>
        /// Adds a subject relationship for an agency&#39;s policing case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier for the agency</param>
        /// <param name="caseId">Unique identifier for the case</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdPostRequest">object that contains the subject relationship to be added to the case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdPost200Response</returns>
        public async System.Threading.Tasks.Task<V2AgenciesAgencyIdCasesCaseIdPost200Response> V2AgenciesAgencyIdCasesCaseIdPostAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdPostRequest v2AgenciesAgencyIdCasesCaseIdPostRequest, CancellationToken cancellationToken = default)
        {
            // Status code and headers are discarded here; use the WithHttpInfo variant to read
            // them.
            ApiResponse<V2AgenciesAgencyIdCasesCaseIdPost200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdPostWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdPostRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Adds a subject relationship for an agency&#39;s policing case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Cases.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Unique identifier for the agency</param>
        /// <param name="caseId">Unique identifier for the case</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdPostRequest">object that contains the subject relationship to be added to the case</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdPost200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdPost200Response>> V2AgenciesAgencyIdCasesCaseIdPostWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdPostRequest v2AgenciesAgencyIdCasesCaseIdPostRequest, CancellationToken cancellationToken = default)
        {
            // Each request gets its own options object, so headers, path values and body from one
            // call never leak into another call on the same ManageApi instance.
            RequestOptions requestOptions = new RequestOptions();

            // Unlike the evidence endpoint, this one declares the JSON:API media type for both
            // body and response; the server may reject plain application/json here.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            // A null result leaves Content-Type off entirely instead of sending an empty header.
            string localVarHttpContentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };
            string localVarHttpHeaderAccept = ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Keys must match the {agencyId} and {caseId} placeholders in the route passed to
            // PostAsync below.
            requestOptions.PathParameters.Add("agencyId", ClientUtils.ParameterToString(agencyId)); // path parameter
            requestOptions.PathParameters.Add("caseId", ClientUtils.ParameterToString(caseId)); // path parameter
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is added only when it is non-empty and no Authorization header is
                // already in the request options; an empty or null AccessToken sends the request
                // unsigned.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PostAsync<V2AgenciesAgencyIdCasesCaseIdPost200Response>("/v2/agencies/{agencyId}/cases/{caseId}", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (this.ExceptionFactory != null)
            {
                // The operation name lets the factory tell endpoints apart; a null result means
                // the response is accepted.
                Exception _exception = this.ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdPost", localVarResponse);
                if (_exception != null)
                {
                    throw _exception;
                }
            }

            return localVarResponse;
        }

    }
}
