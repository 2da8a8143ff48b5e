/*
 * These methods send synchronous POST requests to three agency-scoped evidence endpoints: external
 * evidence, managed metadata and relationship categories. A fourth, for evidence tags, is started
 * here as well. Each void method only forwards to its WithHttpInfo counterpart and throws away the
 * returned response. Each WithHttpInfo method builds a fresh RequestOptions, adds JSON content
 * negotiation headers, the agencyId path value, the request body and a bearer token when one is
 * configured. It then calls Client.Post and returns the response, unless ExceptionFactory turns
 * that response into an exception. Despite the "Async" in the names, every call here blocks until
 * Client.Post returns.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class OrganizeApi : IDisposable, IOrganizeApi, IOrganizeApiSync, IApiAccessor, IOrganizeApiAsync
    {
        #region Synchronous Operations
        /// <summary>
        /// Async-Create External Evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest">Create External Evidence (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceExternalIdAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest))
        {
             // The ApiResponse is dropped, so callers of this overload can see a failure only
             // through an exception raised by Client.Post or by ExceptionFactory.
             V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfo(agencyId, v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest);
        }

        /// <summary>
        /// Async-Create External Evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest">Create External Evidence (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> V2AgenciesAgencyIdEvidenceExternalIdAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest))
        {

            // A new RequestOptions is made on every call, so headers, path values and body never
            // leak from one request into the next.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The list of accepted response types is empty here, so the Accept header depends
            // entirely on what SelectHeaderAccept returns for an empty array.
            string[] v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            // This may come back null, and the null check further down then decides whether an
            // Accept header is sent at all.
            string v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccepts);
            // The only content type listed is JSON, so the selected Content-Type can only come
            // from this one entry.
            string[] v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentTypes);

            // Content-Type is added only when a value was selected, so a null result never puts an
            // empty header into HeaderParameters.
            if (v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpContentType);

            // Accept is added under the same rule, which is why it can be left off for an empty
            // accepts list.
            if (v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceExternalIdAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The body is passed on exactly as given; when the optional argument is left out it is
            // null. The "agencyId" key added just above must match the {agencyId} placeholder in
            // the route passed to Client.Post.
            requestOptions.Data = v2AgenciesAgencyIdEvidenceExternalIdAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The token is sent only when Configuration.AccessToken is non-empty and no
                // Authorization header is already set. With an empty token the request goes out
                // without credentials.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.Post<object>("/v2/agencies/{agencyId}/evidence/external", requestOptions, Configuration);

            // Without an ExceptionFactory the response is returned as it is, whatever status it
            // carries.
            if (this.ExceptionFactory != null)
            {
                // The operation name is passed along so the factory can tell which endpoint
                // produced the response it is judging.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceExternalIdAsyncPost", response);
                // The factory decides what counts as failure: a null result means the response is
                // accepted and returned.
                if (exception != null) throw exception;
            }

            // The type parameter object reflects that the endpoint is handled as returning no
            // typed body, so callers mostly use the status and headers.
            return response;
        }

        /// <summary>
        /// Async-Create Managed Evidence Metadata 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest">Create Managed Evidence Metadata (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest))
        {
             // This is the same forwarding pattern as the external evidence overload, here for the
             // managed-metadata route, and the response is discarded in the same way.
             V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfo(agencyId, v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest);
        }

        /// <summary>
        /// Async-Create Managed Evidence Metadata 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest">Create Managed Evidence Metadata (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest))
        {

            // A fresh RequestOptions is built again, following the same step order as the external
            // evidence method. Only the body type, the route and the operation name differ.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The accepts list is empty here too, so the Accept header follows the same
            // null-dependent rule as above.
            string[] v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            string v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentTypes);

            // Content-Type is added only when SelectHeaderContentType returns a non-null value.
            if (v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpContentType);

            if (v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The body may be null when the optional argument is omitted. The route filled from
            // agencyId ends in evidence/managed-metadata.
            requestOptions.Data = v2AgenciesAgencyIdEvidenceManagedMetadataAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The same bearer rule applies: the header is added only for a non-empty token and
                // when Authorization is not already present.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.Post<object>("/v2/agencies/{agencyId}/evidence/managed-metadata", requestOptions, Configuration);

            // Skipping the factory when it is null means a response with a failing status can
            // still be returned here.
            if (this.ExceptionFactory != null)
            {
                // The operation name given to the factory matches this method's void overload, not
                // the WithHttpInfo name.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceManagedMetadataAsyncPost", response);
                if (exception != null) throw exception;
            }

            // The response is returned unchanged once the factory has not produced an exception.
            return response;
        }

        /// <summary>
        /// Async-Set relationship categories for an evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest">Async-Set relationship categories for an evidence (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest))
        {
             // This forwards to the relationship-categories variant and discards its response.
             V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfo(agencyId, v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest);
        }

        /// <summary>
        /// Async-Set relationship categories for an evidence 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest">Async-Set relationship categories for an evidence (optional)</param>
        /// <returns>ApiResponse of Object(void)</returns>
        public ApiResponse<object> V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostWithHttpInfo(Guid agencyId, V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest))
        {

            // The steps repeat for the evidence/relationships/categories route, building one
            // RequestOptions per call.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccepts = new string[] {
            };
            // As in the other methods, an empty accepts array leaves the Accept header to
            // SelectHeaderAccept's result.
            string v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccepts);
            string[] v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentTypes = new string[] {
                "application/json"
            };
            string v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType = ClientUtils.SelectHeaderContentType(v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentTypes);

            // Content-Type is only set when a content type was selected.
            if (v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpContentType);

            if (v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept != null)
                requestOptions.HeaderParameters.Add("Accept", v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostLocalVarHttpHeaderAccept);

            // path parameters
            requestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
            // The body is assigned without any check, so a null request object is passed on to
            // Client.Post.
            requestOptions.Data = v2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPostRequest;

            // authentication (BearerAuth) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // Bearer authentication is added on the same condition as in the other methods.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // make the HTTP request

            var response = this.Client.Post<object>("/v2/agencies/{agencyId}/evidence/relationships/categories", requestOptions, Configuration);

            // With no factory configured, every response reaches the caller, whatever its status.
            if (this.ExceptionFactory != null)
            {
                // The name given to the factory identifies the relationship-categories operation.
                Exception exception = this.ExceptionFactory("V2AgenciesAgencyIdEvidenceRelationshipsCategoriesAsyncPost", response);
                if (exception != null) throw exception;
            }

            // The raw ApiResponse goes back so callers can inspect the status and headers
            // themselves.
            return response;
        }

        /// <summary>
        /// Async-Create Evidence Tags 
        /// </summary>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="agencyId"></param>
        /// <param name="v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest">Async-Create Evidence Tags (optional)</param>
        /// <returns></returns>
        public void V2AgenciesAgencyIdEvidenceTagsAsyncPost(Guid agencyId, V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest = default(V2AgenciesAgencyIdEvidenceTagsAsyncPostRequest))
        {
             // The tags overload follows the same pattern, forwarding agencyId and the optional
             // body and ignoring the response.
             V2AgenciesAgencyIdEvidenceTagsAsyncPostWithHttpInfo(agencyId, v2AgenciesAgencyIdEvidenceTagsAsyncPostRequest);
        }
        #endregion Synchronous Operations
    }
}
