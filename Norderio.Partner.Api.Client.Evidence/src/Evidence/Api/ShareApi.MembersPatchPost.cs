/*
 * Sends JSON request bodies by PATCH or POST to the members path of one evidence item's access
 * list under one agency, at /v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members.
 * Each WithHttpInfo method fills a fresh RequestOptions with JSON Content-Type and Accept headers,
 * a Bearer Authorization header from Configuration.AccessToken, the two path parameters and the
 * body. It then hands the options to Client for synchronous calls or to AsynchronousClient for
 * async ones. After the call, ExceptionFactory, if set, may turn the response into a thrown
 * exception; otherwise the whole ApiResponse is returned. The plain wrappers call their
 * WithHttpInfo counterpart and keep only Data; the External methods take string IDs, while
 * MembersPatch and MembersPost take Guid IDs.
 */
using System;
using System.Net;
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
        /// <summary>
        /// Share evidence Share evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchAsync(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Async wrapper that awaits the WithHttpInfoAsync variant with the same arguments and
            // cancellation token, so headers, auth, path parameters and ExceptionFactory handling
            // all happen there. ConfigureAwait(false) lets the continuation run without resuming
            // on the caller's synchronization context.
            ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, cancellationToken).ConfigureAwait(false);
            // Only the typed body is kept here; status code and headers on the ApiResponse are
            // dropped. Callers that need them should call the WithHttpInfoAsync method directly.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Share evidence Share evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchWithHttpInfo(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest))
        {
            // The string IDs are checked before any options are built. A null agencyId ends the
            // call with an ApiException carrying 400, and nothing is sent. An empty string passes,
            // because only null is tested.
            if (agencyId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListPatch");

            // The same rule applies to evidenceId. The body is not checked and may be null.
            if (evidenceId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'evidenceId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListPatch");

            // A new RequestOptions is made for each call, so headers and path values from one call
            // are not carried into the next. Every step below adds to this one instance before it
            // is passed to Client.Patch.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // JSON is the only body format offered. SelectHeaderContentType picks from this list,
            // and its result is null-checked before use.
            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarRequestContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // The header entry is added only when a content type was picked. A null pick leaves
            // Content-Type out of HeaderParameters rather than adding a null value.
            if (localVarRequestContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // Accepted response formats are also limited to JSON, in line with the typed response
            // model requested from Client below.
            string[] _accepts = new string[] {
                "application/json"
            };


            // to determine the Accept header

            string localVarRequestAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Accept is added only when the selector returned a value. The Authorization step that
            // follows keeps any Authorization entry already present and only otherwise uses
            // Configuration.AccessToken. For example, a token of "abc" gives the header "Bearer
            // abc", and a null or empty token adds no header at all.
            if (localVarRequestAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarRequestAccept);

            // Authentication (BearerAuth) required
            // Authorization header is set depending on oauth or bearer logic below
            if (!requestOptions.HeaderParameters.ContainsKey("Authorization") && !string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // oauth requires the token
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // path parameter
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The keys agencyId and evidenceId are spelled exactly like the {agencyId} and
            // {evidenceId} placeholders in the path string passed to Client below, so rename both
            // sides together.
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The caller's body object is attached as it is, including null when the optional
            // argument was omitted. Turning it into JSON is left to the client that sends the
            // request.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;

            // The request goes out as PATCH through the synchronous Client, and the caller blocks
            // until the ApiResponse comes back.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = this.Client.Patch<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members", requestOptions, this.Configuration);
            // ExceptionFactory is optional. When it is unset, the response is returned with no
            // further checks in this method.
            if (ExceptionFactory != null)
            {
                // The factory gets the operation name and the response. The name passed here
                // differs from the POST and Guid-based PATCH names, so a factory can treat this
                // operation on its own.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatch", localVarResponse);
                // A null result means the factory accepts the response; a non-null exception is
                // thrown instead of returning.
                if (exception != null) throw exception;
            }

            // The full ApiResponse is returned, so the caller can read status and headers as well
            // as Data.
            return localVarResponse;
        }

        /// <summary>
        /// Share evidence Share evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatchWithHttpInfoAsync(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The async PATCH builds its own RequestOptions in the same steps as the synchronous
            // one. A change to headers, auth or path keys has to be made in both.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The body is offered as JSON only, as in the synchronous path.
            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarRequestContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // Content-Type is set only for a non-null selection, matching the synchronous variant.
            if (localVarRequestContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // Accepted response types are restricted to JSON.
            string[] _accepts = new string[] {
                "application/json"
            };


            // to determine the Accept header

            string localVarRequestAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Accept is added only when the selector returned a value. The Authorization block
            // below runs after it and still prefers an Authorization entry already present over
            // Configuration.AccessToken.
            if (localVarRequestAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarRequestAccept);

            // Authentication (BearerAuth) required
            // Authorization header is set depending on oauth or bearer logic below
            if (!requestOptions.HeaderParameters.ContainsKey("Authorization") && !string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // oauth requires the token
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // path parameter
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The path keys match the placeholders in the template sent to AsynchronousClient
            // below.
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body may be null when the optional argument is omitted and is passed through
            // without checks.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;

            // This is PATCH again, but through AsynchronousClient, and the caller's
            // cancellationToken is forwarded. ConfigureAwait(false) keeps the continuation off the
            // captured context.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await this.AsynchronousClient.PatchAsync<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The ExceptionFactory check runs only after the awaited call completes, so an
            // exception thrown by the client itself skips this step.
            if (ExceptionFactory != null)
            {
                // The same operation name is used as in the synchronous External PATCH, so one
                // factory rule covers both.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPatch", localVarResponse);
                // A non-null exception from the factory is thrown from inside the async method, so
                // it surfaces when the returned task is awaited.
                if (exception != null) throw exception;
            }

            // The whole ApiResponse is returned as the task result; the plain async wrapper reads
            // Data from it.
            return localVarResponse;
        }

        /// <summary>
        /// Share evidence Share evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPost(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest))
        {
            // POST wrapper. Validation, sending and any factory exception all come from the
            // WithHttpInfo call, and this method keeps only Data.
            ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest);
            // Status and headers are dropped here; use the WithHttpInfo variant to see them.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Share evidence Share evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostWithHttpInfo(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest))
        {
            // A null agencyId fails at once with ApiException 400 before any header or path value
            // is set. For example, calling with agencyId null and evidenceId "e1" throws without
            // sending.
            if (agencyId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'agencyId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListPost");

            // Then evidenceId gets the same null test. The body stays optional and unchecked.
            if (evidenceId == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'evidenceId' when calling ShareApi->V1AgenciesAgencyIdEvidenceEvidenceIdAccessListPost");

            // Fresh options are made for this POST. It has the same shape as the PATCH options,
            // and only the verb and operation name differ later.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // JSON is the only request content type listed.
            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarRequestContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // A null selection skips the Content-Type entry.
            if (localVarRequestContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // JSON is the only accepted response type.
            string[] _accepts = new string[] {
                "application/json"
            };


            // to determine the Accept header

            string localVarRequestAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Accept is added when selected. Below, the token is added as "Bearer " plus
            // AccessToken only if no Authorization entry exists and the token is non-empty.
            if (localVarRequestAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarRequestAccept);

            // Authentication (BearerAuth) required
            // Authorization header is set depending on oauth or bearer logic below
            if (!requestOptions.HeaderParameters.ContainsKey("Authorization") && !string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // oauth requires the token
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // path parameter
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The path keys mirror the template placeholders used in Client.Post below.
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The optional body is attached unchanged.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;

            // The request is sent as POST, not PATCH, to the same path template through the
            // synchronous Client.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members", requestOptions, this.Configuration);
            // With no ExceptionFactory configured, the response returns directly.
            if (ExceptionFactory != null)
            {
                // The POST operation name lets a factory tell this call apart from the PATCH ones.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPost", localVarResponse);
                // A non-null factory result is thrown; null lets the response through.
                if (exception != null) throw exception;
            }

            // The caller gets the full ApiResponse with Data, status and headers.
            return localVarResponse;
        }

        /// <summary>
        /// Share evidence Share evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostAsync(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Async POST wrapper. It awaits the WithHttpInfoAsync variant with the caller's token
            // and does not capture the synchronization context.
            ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, cancellationToken).ConfigureAwait(false);
            // The result is reduced to the typed body; status and headers are discarded.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Share evidence Share evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostWithHttpInfoAsync(string agencyId, string evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Options for the async POST are built in the same order as for the other requests:
            // content type, accept, auth, path values, then body.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The request body format is JSON only.
            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarRequestContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // Content-Type is set only when a value was selected.
            if (localVarRequestContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // The response format is JSON only.
            string[] _accepts = new string[] {
                "application/json"
            };


            // to determine the Accept header

            string localVarRequestAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Accept is added when selected. The auth step below keeps an existing Authorization
            // entry and otherwise needs a non-empty AccessToken to add one.
            if (localVarRequestAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarRequestAccept);

            // Authentication (BearerAuth) required
            // Authorization header is set depending on oauth or bearer logic below
            if (!requestOptions.HeaderParameters.ContainsKey("Authorization") && !string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // oauth requires the token
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // path parameter
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The path keys must stay in step with the {agencyId} and {evidenceId} placeholders in
            // the template below.
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The body is attached as given, including null.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;

            // POST is sent through AsynchronousClient with cancellationToken forwarded and
            // ConfigureAwait(false) on the await.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The factory check happens only once the response has been awaited.
            if (ExceptionFactory != null)
            {
                // The operation name is shared with the synchronous External POST.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPost", localVarResponse);
                // A thrown factory exception faults the returned task.
                if (exception != null) throw exception;
            }

            // The full ApiResponse becomes the task result.
            return localVarResponse;
        }

        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatch(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest))
        {
            // Guid overload of PATCH. System.Guid is a value type, so no null check is possible or
            // needed, though Guid.Empty passes straight through. The method delegates to the Guid
            // WithHttpInfo variant and returns Data.
            ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatchWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest);
            // Only the typed body is returned.
            return localVarResponse.Data;
        }

        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"> (optional)</param>
        /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatchWithHttpInfo(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest = default(Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest))
        {
            // The Guid PATCH has no argument checks because neither ID can be null. It builds
            // options from scratch like the string versions.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The request content type is JSON only.
            string[] _contentTypes = new string[] {
                "application/json"
            };

            // to determine the Content-Type header
            string localVarRequestContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // Content-Type is added only for a non-null selection.
            if (localVarRequestContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", localVarRequestContentType);

            // The accepted response type is JSON only.
            string[] _accepts = new string[] {
                "application/json"
            };


            // to determine the Accept header

            string localVarRequestAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            // Accept is added when selected. The Bearer token rule below is the same as for the
            // string-ID methods.
            if (localVarRequestAccept != null)
                requestOptions.HeaderParameters.Add("Accept", localVarRequestAccept);

            // Authentication (BearerAuth) required
            // Authorization header is set depending on oauth or bearer logic below
            if (!requestOptions.HeaderParameters.ContainsKey("Authorization") && !string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // oauth requires the token
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + Configuration.AccessToken);
            }

            // path parameter
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // ParameterToString receives Guid values here instead of strings, under the same path
            // keys as the External methods.
            requestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
            // The optional body is attached unchanged; a null body is allowed by the default
            // argument.
            requestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;

            // PATCH through the synchronous Client, using the same path template as the External
            // PATCH.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = this.Client.Patch<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/access-list/members", requestOptions, this.Configuration);
            // The factory step runs only when ExceptionFactory is set.
            if (ExceptionFactory != null)
            {
                // This operation name differs from the External PATCH name, so a factory can
                // handle the Guid and string variants differently.
                Exception exception = ExceptionFactory("V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPatch", localVarResponse);
                // A non-null result is thrown; otherwise the response is returned.
                if (exception != null) throw exception;
            }

            // The full ApiResponse is returned to the Guid PATCH wrapper or to a direct caller.
            return localVarResponse;
        }

        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId"></param>
        /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest"></param>
        /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPost(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest)
        {
            // Unlike the other wrappers here, the body parameter has no default, so every caller
            // must pass an argument, though that argument may itself be null. The method delegates
            // to MembersPostWithHttpInfo with Guid IDs.
            ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostWithHttpInfo(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest);
            // Only Data from the ApiResponse is returned; status and headers are discarded.
            return localVarResponse.Data;
        }
    }
}
