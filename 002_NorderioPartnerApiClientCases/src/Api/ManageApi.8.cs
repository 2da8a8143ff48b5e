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
        /// <summary>
        /// Discards the response and surfaces failures only through exceptions from the
        /// WithHttpInfo variant.
        /// </summary>
        public async Task V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            await V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Unpins evidence from a case and returns the raw response with status and headers; the
        /// data is typed as object because no response schema is used.
        /// </summary>
        public async Task<ApiResponse<object>> V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteWithHttpInfoAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest' is set
            if (v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest == null)
                throw new ApiException(400, jg.ard(53777));

            // A fresh options object per call keeps headers and path values from leaking between
            // requests.
            RequestOptions requestOptions = new RequestOptions();

            // This delete sends a JSON-style body, so a content type is listed even though no
            // response body is expected.
            string[] _contentTypes = new string[] {
                jg.ard(53962)
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
            };

            var _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add(jg.ard(53541), _contentType);

            var _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add(jg.ard(53544), _accept);

            // path parameter
            requestOptions.PathParameters.Add(jg.ard(53553) ,ClientUtils.ParameterToString(agencyId, null));

            // path parameter
            requestOptions.PathParameters.Add(jg.ard(53560) ,ClientUtils.ParameterToString(caseId, null));

            // The request object becomes the body of the DELETE call; the null check above
            // guarantees a body is always present.
            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsPinnedEvidenceDeleteRequest;

            // authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey(jg.ard(53505)))
            {
                requestOptions.HeaderParameters.Add(jg.ard(53505), jg.ard(53527) + this.Configuration.AccessToken);
            }

            // Path parameters added above are substituted into the path template by the client, so
            // both identifiers must be registered before this call.
            var response = await this.AsynchronousClient.DeleteAsync<object>(jg.ard(53535), requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // With no exception factory set, any response, including an error status, is returned
            // without throwing.
            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory(jg.ard(53594), response);
                // A non-null exception from the factory replaces the response; a null result lets
                // the response be returned to the caller unchanged.
                if (exception != null) throw exception;
            }

            return response;
        }

        /// <summary>
        /// Removes evidence from a case folder; only the agency and case identifiers are forwarded,
        /// and the response is discarded.
        /// </summary>
        public async Task V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteAsync(Guid agencyId, Guid caseId, V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            await V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteWithHttpInfoAsync(agencyId, caseId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Adds a note to a case and returns only the deserialized body, dropping status and
        /// headers.
        /// </summary>
        public async Task<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostAsync(Guid agencyId, Guid caseId, V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            ApiResponse<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response> apiResponse = await V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostWithHttpInfoAsync(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest, cancellationToken).ConfigureAwait(false);
            return apiResponse.Data;
        }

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

            RequestOptions requestOptions = new RequestOptions();

            // The same media type is used for both the request body and the Accept header, since
            // the note call both sends and receives JSON.
            string[] _contentTypes = new string[] {
                jg.ard(54105)
            };

            // to determine the Accept header
            string[] _accepts = new string[] {
                jg.ard(54105)
            };

            var _contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add(jg.ard(54184), _contentType);

            var _accept = ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add(jg.ard(54207), _accept);

            // path parameter
            requestOptions.PathParameters.Add(jg.ard(54148) ,ClientUtils.ParameterToString(agencyId, null));

            // path parameter
            requestOptions.PathParameters.Add(jg.ard(54159) ,ClientUtils.ParameterToString(caseId, null));

            requestOptions.Data = v2AgenciesAgencyIdCasesCaseIdRelationshipsNotePostRequest;

            // authentication required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey(jg.ard(54164)))
            {
                requestOptions.HeaderParameters.Add(jg.ard(54164), jg.ard(54170) + this.Configuration.AccessToken);
            }

            // The response body is deserialized into the note response type; a missing or empty
            // body leaves Data unset for the caller.
            var response = await this.AsynchronousClient.PostAsync<V2AgenciesAgencyIdCasesCaseIdRelationshipsNotePost200Response>(jg.ard(54242), requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            if (this.ExceptionFactory != null)
            {
                Exception exception = this.ExceptionFactory(jg.ard(53796), response);
                if (exception != null) throw exception;
            }

            return response;
        }

    }
}
