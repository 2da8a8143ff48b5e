using System.Threading;
using System.Threading.Tasks;
using System;
using System.Net.Http;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IManageApi
    {
        /// <summary>
        /// Create a new case &amp; assign evidence to relationship
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">A UUID identifier for an agency. Agency identifier must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="caseId">A UUID identifier for a {resource}. ID must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response</returns>
        public async System.Threading.Tasks.Task<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostAsync(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // The status code and headers are dropped here; call the WithHttpInfoAsync variant
            // when they are needed.
            Norderio.Partner.Api.Client.Shared.ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest, cancellationToken).ConfigureAwait(false);

            return localVarResponse.Data;
        }

        /// <summary>
        /// Un-pins a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">A UUID identifier for an agency. Agency identifier must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="caseId">A UUID identifier for a {resource}. ID must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest"></param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDelete(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest)
        {
            // The synchronous wrapper discards the ApiResponse. Failures surface only through the
            // null check and ExceptionFactory inside the WithHttpInfo method.
            V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest);
        }

        /// <summary>
        /// Un-pins a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">A UUID identifier for an agency. Agency identifier must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="caseId">A UUID identifier for a {resource}. ID must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest"></param>
        /// <returns>ApiResponse of Object(void)</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<object> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteWithHttpInfo(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest)
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest' is set
            if (v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest' when calling ManageApi->V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDelete");

            // A fresh options object is built for every call, so headers and parameters never
            // carry over between requests.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The null check keeps a missing content type from being added as a header with a null
            // value.
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // With an empty list of accepted types, SelectHeaderAccept may yield null. In that
            // case no Accept header is sent, because these operations return no body.
            string[] _accepts = new string[] {  };

            // to determine the Accept header
            string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // The keys "agency_id" and "case_id" must match the {agency_id} and {case_id}
            // placeholders in the route string, or the path is left unfilled.
            localVarRequestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // The DELETE carries a JSON body listing what to un-pin. It is not a bodiless delete,
            // so the Content-Type header added above is required for the server to read it.
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest;

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The header is added only when the token is non-empty and no Authorization header
                // is already present, so a header set earlier on these options takes precedence
                // over the configured token. With an empty token the request goes out with no
                // Authorization header at all.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Delete<object>("/v2/agencies/{agency_id}/cases/{case_id}/relationships/pinned-evidence", localVarRequestOptions, this.Configuration);

            if (ExceptionFactory != null)
            {
                // ExceptionFactory is consulted only after the response has arrived. It decides
                // from the operation name and the response whether a status becomes an exception;
                // when it is null or returns null, the response is returned to the caller whatever
                // its status.
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDelete", localVarResponse);
                if (_exception != null) throw _exception;
            }

            // Both the status code and the raw response are returned unchanged when no exception
            // was produced.
            return localVarResponse;
        }

        /// <summary>
        /// Un-pins a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">A UUID identifier for an agency. Agency identifier must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="caseId">A UUID identifier for a {resource}. ID must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteAsync(System.Guid agencyId, System.Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default)
        {
             // The awaited result is discarded. Cancellation still flows through to the HTTP call
             // via the token passed along.
             await V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Un-pins a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">A UUID identifier for an agency. Agency identifier must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="caseId">A UUID identifier for a {resource}. ID must be a valid UUID and match the pattern  ^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$ </param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest' is set
            if (v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest' when calling ManageApi->V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDelete");

            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarHttpContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

            // No Accept types are listed because the response is read as object and discarded by
            // the void wrappers.
            string[] _accepts = new string[] {  };

            // to determine the Accept header
            string localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarHttpHeaderAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

            // Guids are turned into strings through ParameterToString so that the path formatting
            // matches every other call in the client.
            localVarRequestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // The body is set even though this is a DELETE; the server needs it to know which
            // evidence to un-pin on the case.
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest;

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Same rule as the synchronous path: an empty token sends no Authorization header,
                // and an Authorization header already present is never overwritten.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.DeleteAsync<object>("/v2/agencies/{agency_id}/cases/{case_id}/relationships/pinned-evidence", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (ExceptionFactory != null)
            {
                // The operation name passed here must match the one used by the synchronous
                // variant, so a factory keyed on names treats both paths alike.
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDelete", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

    }
}
