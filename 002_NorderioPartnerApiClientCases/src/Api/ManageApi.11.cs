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
using Norderio.Partner.Api.Client.Shared.Client;
using Norderio.Partner.Api.Client.Cases.Client;
using Norderio.Partner.Api.Client.Cases.Model;

namespace Norderio.Partner.Api.Client.Cases.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class ManageApi : IDisposable, IManageApi
    {
        /// <summary>
        /// Deletes a relationship to a Digital Evidence Object from the Evidence Manager Folder, removing the Digital Evidence Object from the Evidence Manager Folder&#39;s Digital Evidence List. This can also be used to remove a restricted DEO from the Evidence Manager Folder by Administrator users.
        /// </summary>
        /// <exception cref="AggregateException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Plus-encoded agency ID for which a case or case Evidence Manager Folder is being examined.</param>
        /// <param name="caseId">UUID for the requested Case.</param>
        /// <param name="folderId">UUID for the requested Evidence Manager Folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response)</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest' is set
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete");

            // A fresh options object per call keeps headers and path values from leaking between
            // requests on the same client.
            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            string[] _contentTypes = new string[] {
                "application/vnd.api+json"
            };

            // to determine the Content-Type header
            string? _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            // Only add the header when a content type was selected, so a null result never reaches
            // the header dictionary.
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
                "application/vnd.api+json"
            };

            string? _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);


            // Guids are turned into strings here so they can be substituted into the route
            // template.
            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            requestOptions.PathParameters.Add("folder_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId));
            // The request model is sent as the body of the DELETE; the evidence to unlink is
            // carried there, not in the path.
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDeleteRequest;

            // authentication (UserPassword) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                // The result looks like "Bearer abc123" when AccessToken is "abc123"; the single
                // space after Bearer is part of the scheme format.
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // The route keeps {agency_id}, {case_id} and {folder_id} as placeholders; the three
            // path parameters added above must use exactly these names, or the template is left
            // unfilled.
            var response = await this.AsynchronousClient.DeleteAsync<Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete200Response>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders/{folder_id}/evidence", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The factory runs only after the call completes; when it is null, an error status
            // comes back inside the response instead of being thrown.
            if (this.ExceptionFactory != null)
            {
                // The operation name passed here is the one the factory sees, so it should stay
                // the same as the name in the missing-parameter message above.
                Exception? exception = this.ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdEvidenceDelete", response);
                // A null result from the factory means the response is accepted and returned
                // unchanged.
                if (exception != null) throw exception;
            }

            return response;
        }

        /// <summary>
        /// Move an Evidence Manager Folder and its Digital Evidence Objects to a new Option Folder.
        /// </summary>
        /// <exception cref="AggregateException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Plus-encoded agency ID for which a case or case Evidence Manager Folder is being examined.</param>
        /// <param name="caseId">UUID for the requested Case.</param>
        /// <param name="folderId">UUID for the requested Evidence Manager Folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        public async System.Threading.Tasks.Task V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // This overload discards the ApiResponse, so the status and headers are dropped;
            // errors surface only through the factory check in the called method.
            await V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutWithHttpInfoAsync(agencyId, caseId, folderId, v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Move an Evidence Manager Folder and its Digital Evidence Objects to a new Option Folder.
        /// </summary>
        /// <exception cref="AggregateException">Thrown when fails to make API call</exception>
        /// <param name="agencyId">Plus-encoded agency ID for which a case or case Evidence Manager Folder is being examined.</param>
        /// <param name="caseId">UUID for the requested Case.</param>
        /// <param name="folderId">UUID for the requested Evidence Manager Folder.</param>
        /// <param name="v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest"></param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<object>> V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutWithHttpInfoAsync(System.Guid agencyId, System.Guid caseId, System.Guid folderId, Norderio.Partner.Api.Client.Cases.Model.V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest' is set
            if (v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest == null)
                throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest' when calling ManageApi->V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut");

            Norderio.Partner.Api.Client.Shared.RequestOptions requestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

            // The move endpoint takes its own vendor media type rather than
            // application/vnd.api+json, so the body must be sent under this Content-Type.
            string[] _contentTypes = new string[] {
                "application/vnd.move.v3+json"
            };

            // to determine the Content-Type header
            string? _contentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
            if (_contentType != null)
                requestOptions.HeaderParameters.Add("Content-Type", _contentType);

            // to determine the Accept header
            string[] _accepts = new string[] {
            };

            string? _accept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
            if (_accept != null)
                requestOptions.HeaderParameters.Add("Accept", _accept);


            requestOptions.PathParameters.Add("agency_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId));
            requestOptions.PathParameters.Add("case_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(caseId));
            requestOptions.PathParameters.Add("folder_id", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(folderId));
            requestOptions.Data = v3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePutRequest;

            // authentication (UserPassword) required
            if (!string.IsNullOrEmpty(this.Configuration.AccessToken) && !requestOptions.HeaderParameters.ContainsKey("Authorization"))
            {
                requestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
            }

            // Typed as object because the move call returns no body the caller reads; the plain
            // Async overload awaits this and discards the response.
            var response = await this.AsynchronousClient.PutAsync<object>("/v3/agencies/{agency_id}/cases/{case_id}/relationships/folders/{folder_id}/move", requestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

            // The same rule applies here: with no factory set, an error status is returned rather
            // than thrown.
            if (this.ExceptionFactory != null)
            {
                Exception? exception = this.ExceptionFactory("V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersFolderIdMovePut", response);
                if (exception != null) throw exception;
            }

            return response;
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
