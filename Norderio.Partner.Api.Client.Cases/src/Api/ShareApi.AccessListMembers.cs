/*
 * Wraps four calls on a case's access list: reading it asynchronously, and removing, patching and
 * adding members synchronously. Each call is a pair: a short method that returns only the response
 * Data, and a WithHttpInfo method that returns the full ApiResponse. Every WithHttpInfo method
 * builds a fresh RequestOptions and sets Content-Type and Accept from fixed media-type lists. It
 * then fills the agencyId and caseId path parameters, adds a bearer Authorization header when
 * Configuration holds an access token, and sends the request through Client or AsynchronousClient.
 * Afterwards the optional ExceptionFactory sees the response and may throw instead of returning
 * it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    public partial class ShareApi : IDisposable, IShareApi, IShareApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IShareApiAsync
    {
        /// <summary>
        /// Awaits the WithHttpInfo variant and keeps only its Data, so status code and headers are
        /// dropped; any exception raised by ExceptionFactory there propagates out of this method
        /// unchanged.
        /// </summary>
        public async Task<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListGetAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) lets the continuation resume without the caller's
            // synchronization context, and the cancellation token is handed straight through.
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> localVarResponse = await V2AgenciesAgencyIdCasesCaseIdAccessListGetWithHttpInfoAsync(agencyId, caseId, cancellationToken).ConfigureAwait(false);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Asynchronous read of the access list, the only call in this group that uses
        /// AsynchronousClient and accepts a CancellationToken.
        /// </summary>
        public async Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>> V2AgenciesAgencyIdCasesCaseIdAccessListGetWithHttpInfoAsync(Guid agencyId, Guid caseId, CancellationToken cancellationToken = default)
        {
            // A new options object per call, so headers and parameters from one request never leak
            // into another.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();


            // A GET carries no body, so no content types are offered; if SelectHeaderContentType
            // returns null, no Content-Type header is added.
            string[] _contentTypes = new string[] {
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            // Each header is added only when the selector returns a non-null value, which keeps a
            // null out of the header dictionary.
            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // The keys "agencyId" and "caseId" match the placeholders in the path template passed
            // to the client below, so renaming one side without the other breaks the request path.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // authentication (OAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // With a null or empty access token the request is sent without any Authorization
                // header; an Authorization entry already present in the options is left as it is.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    // The header value is the literal prefix "Bearer " followed by the token, e.g.
                    // token "abc" yields "Bearer abc".
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request

            var localVarResponse = await this.AsynchronousClient.GetAsync<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // When no ExceptionFactory is set, the response is returned whatever its status.
            if (ExceptionFactory != null)
            {
                // The factory receives the operation name and the raw response; a null result
                // means the response is accepted and returned.
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListGet", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Synchronous removal of access-list members; blocks until the WithHttpInfo call returns
        /// and yields only its Data.
        /// </summary>
        public Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete(Guid agencyId, Guid caseId)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdAccessListMembersDeleteWithHttpInfo(agencyId, caseId);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Unlike the other members calls, this one sends no request body and returns its own
        /// Delete response model rather than the access-list model.
        /// </summary>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersDeleteWithHttpInfo(Guid agencyId, Guid caseId)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();


            // Empty because the delete carries no body; only Accept is negotiated.
            string[] _contentTypes = new string[] {
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Same path parameters as the read call, placed into the "/access-list/members"
            // template used below.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // authentication (OAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request
            var localVarResponse = this.Client.Delete<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list/members", localVarRequestOptions, this.Configuration);

            // Error handling mirrors the read call but under the operation name
            // "V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete", which the factory can use to
            // tell calls apart.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListMembersDelete", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Synchronous member update; the request body is optional and defaults to null. The result
        /// is typed as the access-list read model.
        /// </summary>
        public Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatch(Guid agencyId, Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest = null)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Sends a PATCH with a JSON:API body to the members path and returns the full response
        /// wrapper.
        /// </summary>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchWithHttpInfo(Guid agencyId, Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest = null)
        {
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();


            // Unlike GET and DELETE, this call offers "application/vnd.api+json" as the body media
            // type, because it sends Data.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // The optional request model becomes the body; when the caller omits it, Data is set
            // to null.
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdAccessListMembersPatchRequest;
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // authentication (OAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The token check and the existing-header check are nested here, while the POST
                // variant combines them into one condition; both forms add the header in the same
                // cases.
                if (!localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
                {
                    localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
                }
            }

            // make the HTTP request
            var localVarResponse = this.Client.Patch<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list/members", localVarRequestOptions, this.Configuration);

            // Operation name passed to the factory is
            // "V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatch".
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListMembersPatch", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }

        /// <summary>
        /// Synchronous member addition; unwraps the ApiResponse from the WithHttpInfo variant and
        /// returns only its Data, typed as the access-list read model.
        /// </summary>
        public Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response V2AgenciesAgencyIdCasesCaseIdAccessListMembersPost(Guid agencyId, Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest = null)
        {
            Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> localVarResponse = V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostWithHttpInfo(agencyId, caseId, v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Add members to the case access list.
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Agency identifier</param>
        /// <param name="caseId">Unique identifier of a given case.</param>
        /// <param name="v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest"></param>
        /// <returns>ApiResponse of Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response</returns>
        public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response> V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostWithHttpInfo(Guid agencyId, Guid caseId, Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest? v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest = null)
        {
            // Built the same way as the PATCH options; only the HTTP verb sent through Client
            // differs.
            Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (localVarContentType != null)
                localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

            var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

            // Path parameters here are added before Data, the reverse of the PATCH method; each
            // sits in its own part of the options.
            localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            localVarRequestOptions.PathParameters.Add("caseId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId)); // path parameter
            // Null when the caller passes no request model.
            localVarRequestOptions.Data = v2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest;

            // authentication (bearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Reached only when a token is configured and no Authorization header exists yet,
                // the same two conditions the other calls check in nested form.
                localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request
            var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Cases.Model.V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response>("/v2/agencies/{agencyId}/cases/{caseId}/access-list/members", localVarRequestOptions, this.Configuration);

            // A null ExceptionFactory, or a factory returning null, means the POST response is
            // returned to the caller as received.
            if (ExceptionFactory != null)
            {
                Exception _exception = ExceptionFactory("V2AgenciesAgencyIdCasesCaseIdAccessListMembersPost", localVarResponse);
                if (_exception != null) throw _exception;
            }

            return localVarResponse;
        }
    }
}
