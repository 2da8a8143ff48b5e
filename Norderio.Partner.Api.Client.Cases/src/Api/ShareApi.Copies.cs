/*
 * Creates and updates the copies relationship of a case by sending POST or PATCH requests to
 * /v2/agencies/{agencyId}/cases/{caseId}/relationships/copies. Each plain method calls its
 * WithHttpInfo counterpart and returns only the Data of the ApiResponse. The WithHttpInfo
 * counterpart builds a fresh RequestOptions holding the JSON:API media type headers, both GUID
 * path parameters, the optional body and, when a token is configured, a bearer Authorization
 * header. It passes these to the Client or AsynchronousClient member along with Configuration,
 * then lets the optional ExceptionFactory turn the response into a thrown exception. Both PATCH
 * and POST deserialize into the same
 * V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IShareApiAsync
    {
        /// <summary>
        /// Update the copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest"></param>
        /// <returns>Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        public Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatch(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest? v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest = null)
        {
            // All request building and error mapping happen in the WithHttpInfo variant; this
            // method keeps only the deserialized body, so the status code and headers of the
            // response are discarded.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest);
            // No status check happens here, so when ExceptionFactory is null or returns null, Data
            // is handed back exactly as the client produced it, whatever the response status was.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Updates the copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest">  (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse< Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response > V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest = null)
        {
            // A new options object is created on every call, so headers, path values and body from
            // one request are never carried into the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // Each list holds a single candidate, the JSON:API media type, so the selection
            // helpers below have only one value to choose for the request body and for the
            // accepted response.
            String[] _contentTypes = new String[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            String[] _accepts = new String[] {
                "application/vnd.api+json"
            };

            // Content-Type is added only when the helper returns a non-null value; otherwise the
            // request goes out without that header.
            String _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", _contentType);

            // Accept follows the same rule as Content-Type: it is set only for a non-null
            // selection.
            String _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", _accept);

            // The keys must match the {agencyId} and {caseId} placeholders in the route template
            // passed to Patch below; the GUIDs are converted to strings through ParameterToString
            // before being stored.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            // The body parameter defaults to null and is assigned unchanged, so a call without a
            // request object sends whatever the client produces for a null Data.
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest;

            // authentication (OAuth2) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // At this point only Content-Type and Accept have been added to the fresh options,
                // so this check always passes and the bearer header is added whenever a token is
                // configured.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    // The header value is the token prefixed with "Bearer "; a token "abc" becomes
                    // "Bearer abc". A null or empty AccessToken skips this block, and the request
                    // is sent without an Authorization header.
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request
            var localVarResponse = this.Client.Patch<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/copies", localVarRequestOptions, this.Configuration);
            // ExceptionFactory is optional; when it is null, every response, including error
            // statuses, is returned to the caller without an exception being thrown here.
            if (ExceptionFactory != null)
            {
                // The operation name passed is the plain method name, which lets a single factory
                // tell operations apart; a null result means the factory accepts the response.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full ApiResponse is returned, so callers of this variant can inspect status and
            // headers as well as Data.
            return localVarResponse;
        }

        /// <summary>
        /// Updates the copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest">  (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest = null, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronization context; cancellation is passed through to the WithHttpInfo variant
            // unchanged.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Updates the copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest">  (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest = null, CancellationToken cancellationToken = default)
        {
            // The asynchronous variant follows the same steps as the synchronous one; it differs
            // only in awaiting AsynchronousClient.PatchAsync and passing the cancellation token.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // These are the same single-entry media type lists as in the synchronous PATCH, and
            // they must stay in step with it.
            String[] _contentTypes = new String[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            String[] _accepts = new String[] {
                "application/vnd.api+json"
            };

            String _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", _contentType);

            String _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", _accept);

            // The placeholder keys are identical to those in the synchronous variant, because both
            // variants send to the same route template.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            // As in the synchronous call, a null body is allowed and assigned without checks.
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatchRequest;

            // authentication (OAuth2) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The fresh options contain no Authorization header yet, so the bearer header is
                // always added when a token exists.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    // The value has the form "Bearer " plus the configured token.
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request
            var localVarResponse = await this.AsynchronousClient.PatchAsync<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/copies", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // Checking the factory only after the awaited call completes means a cancelled or
            // faulted task surfaces its own exception before any factory mapping.
            if (ExceptionFactory != null)
            {
                // The same operation name is used as in the synchronous PATCH, so a factory cannot
                // tell sync and async calls apart.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPatch", localVarResponse);
                if (exception != null) throw exception;
            }

            // The full response is returned; PatchAsync unwraps only its Data.
            return localVarResponse;
        }

        /// <summary>
        /// Creates copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest">  (optional)</param>
        /// <returns>V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        public Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest = null)
        {
            // POST mirrors the PATCH convenience method: it delegates to the WithHttpInfo variant
            // and keeps only Data.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest);
            // Without a configured ExceptionFactory that throws, this returns Data for error
            // statuses too.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Creates copies of a case.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="caseId"></param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest">  (optional)</param>
        /// <returns>ApiResponse of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse< Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response > V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostWithHttpInfo(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest = null)
        {
            // A new options object is created per POST call, built exactly as for PATCH; only the
            // HTTP verb and the operation name differ.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The same single JSON:API media type is used for both the request body and the
            // expected response.
            String[] _contentTypes = new String[] {
                "application/vnd.api+json"
            };

            // to determine the Accept header
            String[] _accepts = new String[] {
                "application/vnd.api+json"
            };

            // As in PATCH, each header is set only when its selection helper returns non-null.
            String _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", _contentType);

            String _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", _accept);

            // The keys match the placeholders of the same route template used by PATCH.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            // An omitted request object leaves Data null, because the parameter defaults to null.
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPostRequest;

            // authentication (OAuth2) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The check is always true on a fresh options object, so a configured token always
                // results in a bearer header.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    // The bearer header is built as in PATCH, as "Bearer " followed by the token;
                    // with an empty token no Authorization header is sent.
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost200Response>("/v2/agencies/{agencyId}/cases/{caseId}/relationships/copies", localVarRequestOptions, this.Configuration);
            // The same optional error mapping as PATCH applies: without a factory, error responses
            // are returned instead of thrown.
            if (ExceptionFactory != null)
            {
                // Passing "...Post" rather than "...Patch" lets a factory apply different rules to
                // creating and updating copies.
                Exception exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesPost", localVarResponse);
                if (exception != null) throw exception;
            }

            // The complete ApiResponse goes back to the caller, and the plain POST method unwraps
            // Data from it.
            return localVarResponse;
        }

    }
}
