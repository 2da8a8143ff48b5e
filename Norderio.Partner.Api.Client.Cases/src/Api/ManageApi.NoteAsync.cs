/*
 * Sends an asynchronous POST with a request body and two Guid path values, and returns the typed
 * response wrapper. The method fills a new RequestOptions with headers, path parameters, the body
 * and, when configured, an access-token header. It then passes the options to the shared
 * asynchronous client and lets the optional exception factory turn the response into an exception
 * before returning it.
 */
using Newtonsoft.Json;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi, IManageApiSync, IApiAccessor, IManageApiAsync
    {
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Uniquely identifies the Agency.</param>
        /// <param name="caseId">Uniquely identifies the Case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response)</returns>
        public async Task<ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response>> V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest' is set
            if (v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest == null)
                throw new ApiException(400, jg.ard(56572));

            // Each call builds its own options, so no headers or parameters carry over between
            // requests.
            RequestOptions requestOptions = new RequestOptions();

            // The same single value is offered both as the request content type and as the
            // accepted response type.
            string[] _contentTypes = new string[] {
                jg.ard(54105)
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                jg.ard(54105)
            };

            // The header is added only when a value is selected; a null result leaves the header
            // out.
            var _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add(jg.ard(54184), _contentType);

            // This is checked the same way as the content type, so a null selection sends no
            // header for it.
            var _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add(jg.ard(54207), _accept);

            // path parameter
            requestOptions.PathParameters.Add(jg.ard(54148) ,ClientUtils.ParameterToString(agencyId, null));

            // path parameter
            requestOptions.PathParameters.Add(jg.ard(54159) ,ClientUtils.ParameterToString(caseId, null));

            // The body is checked for null above, so the client never sends an empty body.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest;

            // authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey(jg.ard(54164)))
            {
                // The token is added only when it is non-empty and only if that header is not
                // already set, so an existing value is kept.
                requestOptions.HeaderParameters.Add(jg.ard(54164), jg.ard(54170) + this.Configuration.AccessToken);
            }

            // ConfigureAwait(false) lets the rest of the method run without returning to the
            // caller's captured context.
            var response = await this.AsynchronousClient.PostAsync<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response>(jg.ard(54242), requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // With no factory, or a factory that returns null, the response is returned whatever
            // its status.
            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory(jg.ard(53796), response);
                if (exception != null) throw exception;
            }

            // The wrapper is returned as is; the caller reads the status, headers and data from
            // it.
            return response;
        }

    }
}
