using System;
using System.IO;
using System.Net;
using Norderio.Partner.Api.Client.Shared.Utility;
using Norderio.Partner.Api.Client.Evidence.Model;
using System.Linq;
using Norderio.Partner.Api.Client.Shared;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class UploadStoreApi : IUploadStoreApiExtendedAsync
    {
      /// <summary>
      /// Starts an evidence upload and begins the upload transaction process.  (asynchronously) 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="evidenceId">Evidence ID</param>
      /// <param name="attachFileRequest">Request to get a file ID for an &#x60;evidenceId&#x60;. (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of AttachFile200Response</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.AttachFile200Response> AttachFileAsync(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.AttachFileRequest attachFileRequest = default(Norderio.Partner.Api.Client.Evidence.Model.AttachFileRequest), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {
          // This is the async wrapper. It passes the token through and returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.AttachFile200Response> localVarResponse = await AttachFileWithHttpInfoAsync(agencyId, evidenceId, attachFileRequest, cancellationToken).ConfigureAwait(false);
          // Data may be null when the factory raises no exception.
          return localVarResponse.Data;

      }

      
      /// <summary>
      /// Starts an evidence upload and begins the upload transaction process.  (asynchronously) 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="evidenceId">Evidence ID</param>
      /// <param name="attachFileRequest">Request to get a file ID for an &#x60;evidenceId&#x60;. (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of ApiResponse (AttachFile200Response)</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.AttachFile200Response>> AttachFileWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.AttachFileRequest attachFileRequest = default(Norderio.Partner.Api.Client.Evidence.Model.AttachFileRequest), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {

          // A new options object is used for each call, so concurrent calls do not share headers.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
            "application/json"
          };

          // to determine the Content-Type header

          string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          // The content type is added only when one is chosen.
          if (localVarHttpContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

          string[] _accepts = new string[] {
                    "application/json"
          };

          var localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added only when one is chosen.
          if (localVarHttpHeaderAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

          // The keys match the placeholders in the attach route.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          // A null request is allowed.
          localVarRequestOptions.Data = attachFileRequest;

          // A bearer token is added only when no Authorization header exists yet.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request


          var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Evidence.Model.AttachFile200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/files", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

          // The factory decides whether this response throws.
          if (ExceptionFactory != null)
          {
              Exception exception = ExceptionFactory("AttachFile", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The full response is returned.
          return localVarResponse;
      }

      
      /// <summary>
      /// Completes an evidence upload process and returns a 200 response. Evidence transitions to &#x60;IN_PROGRESS_INTERNAL_PROCESSING&#x60; state for background processing and verification of its physical file, as applicable. (asynchronously) 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="evidenceId">Evidence Id representing the evidence object that you are uploading a file to</param>
      /// <param name="completeEvidenceRequest">Request to complete an evidence upload process.  An evidence object in this state means that the client has uploaded all data representing the frames and/or files associated with the evidence object. Evidence transitions to  &#x60;IN_PROGRESS_INTERNAL_PROCESSING&#x60; state for background processing and verification of its physical file, as applicable. (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of CompleteEvidence200Response</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidence200Response> CompleteEvidenceAsync(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidenceRequest completeEvidenceRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidenceRequest), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {
          // This is the async wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidence200Response> localVarResponse = await CompleteEvidenceWithHttpInfoAsync(agencyId, evidenceId, completeEvidenceRequest, cancellationToken).ConfigureAwait(false);
          // Data may be null when no exception was raised.
          return localVarResponse.Data;

      }

      
      /// <summary>
      /// Completes an evidence upload process and returns a 200 response. Evidence transitions to &#x60;IN_PROGRESS_INTERNAL_PROCESSING&#x60; state for background processing and verification of its physical file, as applicable. (asynchronously) 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="evidenceId">Evidence Id representing the evidence object that you are uploading a file to</param>
      /// <param name="completeEvidenceRequest">Request to complete an evidence upload process.  An evidence object in this state means that the client has uploaded all data representing the frames and/or files associated with the evidence object. Evidence transitions to  &#x60;IN_PROGRESS_INTERNAL_PROCESSING&#x60; state for background processing and verification of its physical file, as applicable. (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of ApiResponse (CompleteEvidence200Response)</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidence200Response>> CompleteEvidenceWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidenceRequest completeEvidenceRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidenceRequest), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {

          // A new options object is used for each call.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
            "application/json"
          };

          // to determine the Content-Type header

          string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          // The JSON content type is added when one is chosen.
          if (localVarHttpContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

          string[] _accepts = new string[] {
                    "application/json"
          };

          var localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added when one is chosen.
          if (localVarHttpHeaderAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

          // The keys match the route placeholders.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          // A null request is allowed.
          localVarRequestOptions.Data = completeEvidenceRequest;

          // A bearer token is added only when none is set.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request


          var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidence200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/complete-evidence", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

          // The factory decides whether this response throws.
          if (ExceptionFactory != null)
          {
              Exception exception = ExceptionFactory("CompleteEvidence", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The full response is returned.
          return localVarResponse;
      }

      
      /// <summary>
      /// Completes a file upload process and returns a 200 response. A file in this state means that the client has uploaded all data representing the frames and/or all file blocks, as applicable, belonging to an &#x60;evidenceId&#x60;.  (asynchronously) 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency Id</param>
      /// <param name="evidenceId">Evidence Id representing the evidence object that you are uploading a file to</param>
      /// <param name="fileID">File Id representing a file to add a block to and finalize the file write operations for</param>
      /// <param name="completeFileRequest">Request to complete a file upload process.  A file in this state means that the client has uploaded all data representing the frames and/or all file blocks, as applicable, belonging to an &#x60;evidenceId&#x60;. (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of CompleteFile200Response</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.CompleteFile200Response> CompleteFileAsync(System.Guid agencyId, System.Guid evidenceId, string fileID, Norderio.Partner.Api.Client.Evidence.Model.CompleteFileRequest completeFileRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CompleteFileRequest), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {
          // This is the async wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CompleteFile200Response> localVarResponse = await CompleteFileWithHttpInfoAsync(agencyId, evidenceId, fileID, completeFileRequest, cancellationToken).ConfigureAwait(false);
          // Data may be null when no exception was raised.
          return localVarResponse.Data;

      }

      
      /// <summary>
      /// Completes a file upload process and returns a 200 response. A file in this state means that the client has uploaded all data representing the frames and/or all file blocks, as applicable, belonging to an &#x60;evidenceId&#x60;.  (asynchronously) 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency Id</param>
      /// <param name="evidenceId">Evidence Id representing the evidence object that you are uploading a file to</param>
      /// <param name="fileID">File Id representing a file to add a block to and finalize the file write operations for</param>
      /// <param name="completeFileRequest">Request to complete a file upload process.  A file in this state means that the client has uploaded all data representing the frames and/or all file blocks, as applicable, belonging to an &#x60;evidenceId&#x60;. (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of ApiResponse (CompleteFile200Response)</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CompleteFile200Response>> CompleteFileWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, string fileID, Norderio.Partner.Api.Client.Evidence.Model.CompleteFileRequest completeFileRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CompleteFileRequest), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {
          // verify the required parameter 'fileID' is set
          if (fileID == null)
              throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'fileID' when calling UploadStoreApi->CompleteFile");

          // The null check runs before any request state is built.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
            "application/json"
          };

          // to determine the Content-Type header

          string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          // The JSON content type is added when one is chosen.
          if (localVarHttpContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

          string[] _accepts = new string[] {
                    "application/json"
          };

          var localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added when one is chosen.
          if (localVarHttpHeaderAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

          // "fileID" must match the route's {fileID} placeholder exactly.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          localVarRequestOptions.PathParameters.Add("fileID", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(fileID)); // path parameter
          // A null request is allowed.
          localVarRequestOptions.Data = completeFileRequest;

          // A bearer token is added only when none is set.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request


          var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Evidence.Model.CompleteFile200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/files/{fileID}/complete-file", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

          // The factory decides whether this response throws.
          if (ExceptionFactory != null)
          {
              Exception exception = ExceptionFactory("CompleteFile", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The full response is returned.
          return localVarResponse;
      }

      
      /// <summary>
      /// Creates a new evidence 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="createEvidenceRequest">Request to create evidence (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of CreateEvidence200Response</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.CreateEvidence200Response> CreateEvidenceAsync(System.Guid agencyId, Norderio.Partner.Api.Client.Evidence.Model.CreateEvidenceRequest createEvidenceRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CreateEvidenceRequest), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {
          // This is the async wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CreateEvidence200Response> localVarResponse = await CreateEvidenceWithHttpInfoAsync(agencyId, createEvidenceRequest, cancellationToken).ConfigureAwait(false);
          // Data may be null when no exception was raised.
          return localVarResponse.Data;

      }

      
      /// <summary>
      /// Creates a new evidence 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="createEvidenceRequest">Request to create evidence (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of ApiResponse (CreateEvidence200Response)</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CreateEvidence200Response>> CreateEvidenceWithHttpInfoAsync(System.Guid agencyId, Norderio.Partner.Api.Client.Evidence.Model.CreateEvidenceRequest createEvidenceRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CreateEvidenceRequest), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {

          // The create call builds its own options object.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
            "application/json"
          };

          // to determine the Content-Type header

          string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          // The JSON content type is added when one is chosen.
          if (localVarHttpContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

          string[] _accepts = new string[] {
                    "application/json"
          };

          var localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added when one is chosen.
          if (localVarHttpHeaderAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

          // Only {agencyId} is in this route.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          // A null request is allowed.
          localVarRequestOptions.Data = createEvidenceRequest;

          // A bearer token is added only when none is set.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request


          var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Evidence.Model.CreateEvidence200Response>("/v1/agencies/{agencyId}/evidence", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

          // The factory decides whether this response throws.
          if (ExceptionFactory != null)
          {
              Exception exception = ExceptionFactory("CreateEvidence", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The full response is returned.
          return localVarResponse;
      }

      
      /// <summary>
      /// Cancels an evidence upload and returns a 200 response. (asynchronously) Starts a cloud cancellation job in the background to clean up any resources, as applicable. Evidence transitions to &#x60;CANCELATION_PENDING&#x60; and then to &#x60;CANCELED&#x60; state if successful.  When an evidence object is canceled, it is immutable and cannot be processed at a later time. The upload transaction must be restarted from the beginning to upload a new version of the file and begin background processing of any physical components associated with the evidence object.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency Id</param>
      /// <param name="evidenceId">Evidence Id</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response> V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePostAsync(System.Guid agencyId, System.Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {
          // This is the async wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response> localVarResponse = await V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePostWithHttpInfoAsync(agencyId, evidenceId, cancellationToken).ConfigureAwait(false);
          // Data may be null when no exception was raised.
          return localVarResponse.Data;

      }

      
      /// <summary>
      /// Cancels an evidence upload and returns a 200 response. (asynchronously) Starts a cloud cancellation job in the background to clean up any resources, as applicable. Evidence transitions to &#x60;CANCELATION_PENDING&#x60; and then to &#x60;CANCELED&#x60; state if successful.  When an evidence object is canceled, it is immutable and cannot be processed at a later time. The upload transaction must be restarted from the beginning to upload a new version of the file and begin background processing of any physical components associated with the evidence object.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency Id</param>
      /// <param name="evidenceId">Evidence Id</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of ApiResponse (V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response)</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response>> V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePostWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {

          // This call sends no body.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          // The content type list is empty, so the header depends on what SelectHeaderContentType
          // returns for an empty array.
          string[] _contentTypes = new string[] {
          };

          // to determine the Content-Type header

          string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          // The header is added only for a non-null result.
          if (localVarHttpContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

          string[] _accepts = new string[] {
                    "application/json"
          };

          var localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added when one is chosen.
          if (localVarHttpHeaderAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

          // This v2 route uses "agency" in the singular.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          // A bearer token is added only when none is set.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request


          var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Evidence.Model.V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response>("/v2/ingestion/agency/{agencyId}/evidence/{evidenceId}/cancel-evidence", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

          // The factory decides whether this response throws.
          if (ExceptionFactory != null)
          {
              Exception exception = ExceptionFactory("V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The full response is returned.
          return localVarResponse;
      }

      
      /// <summary>
      /// Request to write a binary file for an open file_id. Evidence can only be uploaded to an &#x60;evidenceId&#x60;&amp;#x2F;&#x60;fileId&#x60; that has not been in state of  &#x60;FINALIZED&#x60; already. (asynchronously) 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agencyy UUID</param>
      /// <param name="evidenceId">Evidence UUID</param>
      /// <param name="fileId">Unique File ID</param>
      /// <param name="contentType">Request to write binary file (optional)</param>
      /// <param name="xFileBlock">Descriptor of file being uploaded. If request body is defined, this header should be present  (optional)</param>
      /// <param name="body"> (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of WriteBlock200Response</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Evidence.Model.WriteBlock200Response> WriteBlockAsync(System.Guid agencyId, System.Guid evidenceId, string fileId, string contentType = default(string), string xFileBlock = default(string), Norderio.Partner.Api.Client.Shared.FileParameter body = default(Norderio.Partner.Api.Client.Shared.FileParameter), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {
          // This is the async wrapper that UploadEvidenceAsync calls once for each block.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.WriteBlock200Response> localVarResponse = await WriteBlockWithHttpInfoAsync(agencyId, evidenceId, fileId, contentType, xFileBlock, body, cancellationToken).ConfigureAwait(false);
          // Data may be null when no exception was raised.
          return localVarResponse.Data;

      }

      
      /// <summary>
      /// Request to write a binary file for an open file_id. Evidence can only be uploaded to an &#x60;evidenceId&#x60;&amp;#x2F;&#x60;fileId&#x60; that has not been in state of  &#x60;FINALIZED&#x60; already. (asynchronously) 
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agencyy UUID</param>
      /// <param name="evidenceId">Evidence UUID</param>
      /// <param name="fileId">Unique File ID</param>
      /// <param name="contentType">Request to write binary file (optional)</param>
      /// <param name="xFileBlock">Descriptor of file being uploaded. If request body is defined, this header should be present  (optional)</param>
      /// <param name="body"> (optional)</param>
      /// <param name="cancellationToken">Cancellation Token to cancel the request. (optional)</param>
      /// <returns>Task of ApiResponse (WriteBlock200Response)</returns>
      public async System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.WriteBlock200Response>> WriteBlockWithHttpInfoAsync(System.Guid agencyId, System.Guid evidenceId, string fileId, string contentType = default(string), string xFileBlock = default(string), Norderio.Partner.Api.Client.Shared.FileParameter body = default(Norderio.Partner.Api.Client.Shared.FileParameter), System.Threading.CancellationToken cancellationToken = default(CancellationToken))
      {
          // verify the required parameter 'fileId' is set
          if (fileId == null)
              throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'fileId' when calling UploadStoreApi->WriteBlock");

          // This method runs concurrently for many blocks, so each call builds its own options
          // object.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
                    "application/octet-stream"
          };

          // to determine the Content-Type header

          string localVarHttpContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          // The default binary type is added first.
          if (localVarHttpContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarHttpContentType);

          string[] _accepts = new string[] {
                    "application/json"
          };

          var localVarHttpHeaderAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added when one is chosen.
          if (localVarHttpHeaderAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarHttpHeaderAccept);

          // The keys match the placeholders in the write route.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          localVarRequestOptions.PathParameters.Add("fileId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(fileId)); // path parameter
          // The caller's MIME type replaces the default Content-Type added above.
          if (contentType != null)
              localVarRequestOptions.HeaderParameters["Content-Type"] = Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(contentType); // header parameter
          // The descriptor header is sent only when it is given.
          if (xFileBlock != null)
              localVarRequestOptions.HeaderParameters.Add("X-File-Block", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(xFileBlock)); // header parameter
          // The block stream must stay open until the request has been sent. The caller disposes
          // it only after this call has been awaited.
          localVarRequestOptions.Data = body;
          // A bearer token is added only when none is set.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request


          var localVarResponse = await this.AsynchronousClient.PostAsync<Norderio.Partner.Api.Client.Evidence.Model.WriteBlock200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/files/{fileId}", localVarRequestOptions, this.Configuration, cancellationToken).ConfigureAwait(false);

          // The factory decides whether this response throws.
          if (ExceptionFactory != null)
          {
              Exception exception = ExceptionFactory("WriteBlock", localVarResponse);
              // The exception from the factory is thrown as returned, and it fails the parallel
              // upload loop.
              if (exception != null) throw exception;
          }

          // The full response is returned.
          return localVarResponse;
      }
    }
}
