#nullable enable
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi
    {
        /// <summary>
        /// Rename an Evidence Manager Folder. 
        /// </summary>
        /// <exception cref="AggregateException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Plus-encoded agency ID for which a case or case Evidence Manager Folder is being examined.</param>
        /// <param name="caseId">UUID for the requested Case.</param>
        /// <param name="folderId">UUID for the requested Evidence Manager Folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the deserialized body is returned; a caller needing the status code or headers
            // should use the WithHttpInfo overload.
            var result = await V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchWithHttpInfoAsync(agencyId, caseId, folderId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest, cancellationToken).ConfigureAwait(false);
            // If the server sends no body, Data may be null even though the declared type is
            // non-nullable.
            return result.Data;
        }

        /// <summary>
        /// Rename an Evidence Manager Folder. 
        /// </summary>
        /// <exception cref="AggregateException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Plus-encoded agency ID for which a case or case Evidence Manager Folder is being examined.</param>
        /// <param name="caseId">UUID for the requested Case.</param>
        /// <param name="folderId">UUID for the requested Evidence Manager Folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest' is set
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // Rename uses the standard api media type for both request and response, unlike move.
            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Content-Type header
            string? _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            string? _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);


            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            requestOptions.PathParameters.Add("folder_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId));
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatchRequest;

            // authentication (UserPassword) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // PATCH is sent to the folder resource itself, without a trailing segment, unlike the
            // evidence and move routes.
            var response = await this.AsynchronousClient.PatchAsync<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch200Response>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders/{folder_id}", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The same rule applies here: with no factory set, an error status is returned rather
            // than thrown.
            if (this.ExceptionFactory != null)
            {
                Exception? exception = this.ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdPatch", response);
                if (exception != null) throw exception;
            }

            return response;
        }

    }
}
