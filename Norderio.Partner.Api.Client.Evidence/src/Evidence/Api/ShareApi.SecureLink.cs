/*
 * Builds and sends evidence-sharing requests: a POST that adds members to an evidence item's
 * access list and a GET for its secure link, each with a WithHttpInfo form that returns the full
 * ApiResponse. Each WithHttpInfo method fills a fresh RequestOptions with headers chosen by
 * ClientUtils, the two Guid ids as path parameters and, for the POST, the request body. It then
 * adds the access token from Configuration and hands the options to Client. When ExceptionFactory
 * is set, it decides whether the response becomes an exception. The plain and Async methods unwrap
 * Data from that response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api;

public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, IApiAccessor, IShareApiAsync
{
    /// <summary>
    /// Adds members to the access list of an evidence item.
    /// </summary>
    /// <param name="agencyId">The agency id</param>
    /// <param name="evidenceId">The evidence id</param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest">The members to add</param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    public ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostWithHttpInfo(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest)
    {
        // The check runs before any request state is built, so a null body fails fast with error
        // code 400 and nothing is sent.
        if (v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest == null)
        {
            throw new ApiException(400, EncodedStrings.Get(319));
        }

        // A new RequestOptions per call starts with empty dictionaries, so headers and parameters
        // never carry over between calls.
        RequestOptions localVarRequestOptions = new RequestOptions();

        // The same single media type is offered both for the request body and for the accepted
        // response.
        string[] contentTypes = new string[] { EncodedStrings.Get(399) };
        string[] accepts = new string[] { EncodedStrings.Get(399) };

        // With one candidate, SelectHeaderContentType returns that entry whether or not it matches
        // the JSON pattern.
        string contentType = ClientUtils.SelectHeaderContentType(contentTypes);
        if (contentType != null)
        {
            localVarRequestOptions.HeaderParameters.Add(EncodedStrings.Get(510), contentType);
        }

        // Returns null if the entry contains "multipart/", leaving that header to the HTTP layer;
        // otherwise it returns the entry itself, case aside.
        string accept = ClientUtils.SelectHeaderAccept(accepts);
        if (accept != null)
        {
            localVarRequestOptions.HeaderParameters.Add(EncodedStrings.Get(497), accept);
        }

        // A Guid falls through to Convert.ToString with the invariant culture, giving the standard
        // hyphenated 36-character form.
        localVarRequestOptions.PathParameters.Add(EncodedStrings.Get(490), ClientUtils.ParameterToString(agencyId, null));
        localVarRequestOptions.PathParameters.Add(EncodedStrings.Get(481), ClientUtils.ParameterToString(evidenceId, null));
        // The body object is stored as is in Data for Client to send.
        localVarRequestOptions.Data = v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest;

        // Skipped when the token is null or empty. The ContainsKey test keeps Dictionary.Add from
        // throwing on a key that is already present.
        if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey(EncodedStrings.Get(470)))
        {
            // The value is a fixed prefix string followed by the raw token.
            localVarRequestOptions.HeaderParameters.Add(EncodedStrings.Get(470), EncodedStrings.Get(456) + this.Configuration.AccessToken);
        }

        // Blocking call: the path template and the filled options go to Client, with Configuration
        // passed for this request.
        ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = this.Client.Post<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response>(EncodedStrings.Get(448), localVarRequestOptions, this.Configuration);

        // Without a factory, every response is returned to the caller as is, whatever its status
        // code.
        if (this.ExceptionFactory != null)
        {
            // The factory receives an operation name and the response, and returns null when the
            // response needs no exception.
            Exception exception = this.ExceptionFactory(EncodedStrings.Get(126), localVarResponse);
            if (exception != null)
            {
                throw exception;
            }
        }

        return localVarResponse;
    }

    /// <summary>
    /// Adds members to the access list of an evidence item.
    /// </summary>
    /// <param name="agencyId">The agency id</param>
    /// <param name="evidenceId">The evidence id</param>
    /// <param name="v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest">The members to add</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    public async Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostAsync(Guid agencyId, Guid evidenceId, V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, CancellationToken cancellationToken = default)
    {
        // Awaits the WithHttpInfoAsync variant without resuming on the captured context and keeps
        // only Data, so status code and headers are dropped.
        ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostWithHttpInfoAsync(agencyId, evidenceId, v1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersPostRequest, cancellationToken).ConfigureAwait(false);
        return localVarResponse.Data;
    }

    /// <summary>
    /// Gets a secure link to an evidence item.
    /// </summary>
    /// <param name="agencyId">The agency id</param>
    /// <param name="evidenceId">The evidence id</param>
    /// <returns>V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response</returns>
    public V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet(Guid agencyId, Guid evidenceId)
    {
        // Synchronous shortcut that returns only Data from the WithHttpInfo call; any exception
        // from it propagates unchanged.
        return V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetWithHttpInfo(agencyId, evidenceId).Data;
    }

    /// <summary>
    /// Gets a secure link to an evidence item.
    /// </summary>
    /// <param name="agencyId">The agency id</param>
    /// <param name="evidenceId">The evidence id</param>
    /// <returns>ApiResponse of V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response</returns>
    public ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetWithHttpInfo(Guid agencyId, Guid evidenceId)
    {
        RequestOptions localVarRequestOptions = new RequestOptions();

        // There is no request body, so the empty list makes SelectHeaderContentType return null
        // and the header below is never added.
        string[] contentTypes = new string[0];
        string[] accepts = new string[] { EncodedStrings.Get(68) };

        string contentType = ClientUtils.SelectHeaderContentType(contentTypes);
        if (contentType != null)
        {
            localVarRequestOptions.HeaderParameters.Add(EncodedStrings.Get(179), contentType);
        }

        string accept = ClientUtils.SelectHeaderAccept(accepts);
        if (accept != null)
        {
            localVarRequestOptions.HeaderParameters.Add(EncodedStrings.Get(166), accept);
        }

        // The ids are formatted the same way as in the POST.
        localVarRequestOptions.PathParameters.Add(EncodedStrings.Get(159), ClientUtils.ParameterToString(agencyId, null));
        localVarRequestOptions.PathParameters.Add(EncodedStrings.Get(150), ClientUtils.ParameterToString(evidenceId, null));

        // The same token rule as in the POST applies: only a non-empty token is added, and only
        // once.
        if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey(EncodedStrings.Get(139)))
        {
            localVarRequestOptions.HeaderParameters.Add(EncodedStrings.Get(139), EncodedStrings.Get(253) + this.Configuration.AccessToken);
        }

        ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response> localVarResponse = this.Client.Get<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response>(EncodedStrings.Get(245), localVarRequestOptions, this.Configuration);

        if (this.ExceptionFactory != null)
        {
            // The factory receives this operation's own name string; from here on the rule is the
            // same as in the POST.
            Exception exception = this.ExceptionFactory(EncodedStrings.Get(827), localVarResponse);
            if (exception != null)
            {
                throw exception;
            }
        }

        return localVarResponse;
    }

    /// <summary>
    /// Gets a secure link to an evidence item.
    /// </summary>
    /// <param name="agencyId">The agency id</param>
    /// <param name="evidenceId">The evidence id</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response</returns>
    public async Task<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default)
    {
        // Same unwrapping as the other Async method: the response is awaited and only its Data is
        // returned.
        ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdSecureLinkGetWithHttpInfoAsync(agencyId, evidenceId, cancellationToken).ConfigureAwait(false);
        return localVarResponse.Data;
    }

    /// <summary>
    /// Gets the external access list of an evidence item.
    /// </summary>
    /// <param name="agencyId">The agency id</param>
    /// <param name="evidenceId">The evidence id</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response</returns>
    public async Task<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGetAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default)
    {
        // Only Data from the awaited WithHttpInfoAsync result reaches the caller.
        ApiResponse<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response> localVarResponse = await V1AgenciesAgencyIdEvidenceEvidenceIdAccessListExternalGetWithHttpInfoAsync(agencyId, evidenceId, cancellationToken).ConfigureAwait(false);
        return localVarResponse.Data;
    }
}
