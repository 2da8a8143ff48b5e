using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared.Utility;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class UploadStoreApi : IUploadStoreApiExtendedAsync, IUploadStoreApiAsync, IUploadStoreApi, IUploadStoreApiSync, Norderio.Partner.Api.Client.Shared.IApiAccessor, IDisposable
    {
      private bool _isDisposed;
      private Norderio.Partner.Api.Client.Shared.ExceptionFactory _exceptionFactory = (name, response) => null;

      /// <summary>
      /// Creates an evidence, attaches a file to it, uploads the file in blocks and completes the file and the evidence.
      /// </summary>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="uploadRequest">Requests used for the steps of the upload</param>
      /// <param name="progress">Callback param for capturing progress of file upload </param>
      /// <param name="ingestionKey">Ingestion key (optional)</param>
      /// <param name="cancellationToken">Cancellation token to allow you to stop an active file upload in process (optional)</param>
      /// <returns>Task of UploadEvidenceResponse</returns>
      public async System.Threading.Tasks.Task<UploadEvidenceResponse> UploadEvidenceAsync(Guid agencyId, UploadEvidenceRequest uploadRequest, IProgress<long> progress = null, Guid? ingestionKey = null, CancellationToken cancellationToken = default)
      {
        // verify the required parameter 'uploadEvidence' is set
        if (uploadRequest == null)
          throw new ArgumentNullException("uploadEvidence");
        // The evidence must exist before a file can be attached, because the evidence ID it
        // returns is a path parameter in every later call.
        var createEvidenceResult = await CreateEvidenceAsync(agencyId, uploadRequest.CreateEvidenceRequest, cancellationToken).ConfigureAwait(false);
        // The file ID comes from this response. Each block write and the file completion address
        // the file by this ID as a string path segment.
        var fileResult = await AttachFileAsync(agencyId, createEvidenceResult.Id, uploadRequest.AttachFileRequest, cancellationToken).ConfigureAwait(false);
        // The ID is turned into a string once here, so every parallel block sends the same path
        // segment.
        var fileId = fileResult.Id.ToString();
        // Blocks run concurrently with Parallel.ForEachAsync's default degree of parallelism, so
        // the server may receive them in any order. The loop returns only after every block has
        // finished, or after the first failure or cancellation ends it. If a block fails, the
        // exception surfaces here and neither completion call below is made.
        await Parallel.ForEachAsync(uploadRequest.Filedata.FileInfo.GetBlocks(), cancellationToken, async (block, token) =>
        {
          // Each block opens its own read stream, so concurrent blocks never share a file
          // position. One shared stream would let parallel reads move the position under each
          // other.
          await using var source = uploadRequest.Filedata.FileInfo.OpenRead();
          // The segment stream covers only this block's byte range, starting at block.Start and
          // running for block.Size bytes. For example, a block with Start 8388608 and Size 4194304
          // sends bytes 8388608 through 12582911 of the file.
          await using (var stream = new SegmentStream(source, block.Size, block.Start))
          {
            // The per-iteration token is passed here rather than the outer one, so a block still
            // in flight is cancelled when another block fails or when the caller cancels. The
            // X-File-Block header is built from the block, and it tells the server where this
            // block's bytes belong.
            await WriteBlockAsync(agencyId, createEvidenceResult.Id, fileId, uploadRequest.Filedata.MimeType, block.GetXFileBlockHeader(), new FileParameter(stream), cancellationToken: token).ConfigureAwait(false);
            // Each report carries only this block's size, not a running total. A caller that wants
            // the number of bytes sent so far has to add up the reports itself. Reports can arrive
            // from several threads and in any order.
            progress?.Report(block.Size);
          }
        }).ConfigureAwait(false);
        // File completion must wait until all blocks are written, and the awaited loop above
        // guarantees that.
        await CompleteFileAsync(agencyId, createEvidenceResult.Id, fileId, uploadRequest.CompleteFileRequest, cancellationToken).ConfigureAwait(false);
        // The evidence is completed only after its file is completed, which keeps server-side
        // completion in the order file first, then evidence.
        var completeEvidenceResult = await CompleteEvidenceAsync(agencyId, createEvidenceResult.Id, uploadRequest.CompleteEvidenceRequest, cancellationToken).ConfigureAwait(false)
        ;
        // The response pairs the completion result with the evidence ID from the create step, so
        // the caller can still address the evidence afterwards, for example to cancel it.
        return new UploadEvidenceResponse(completeEvidenceResult, createEvidenceResult.Id);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="UploadStoreApi"/> class.
      /// </summary>
      public UploadStoreApi() : this((string)null)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="UploadStoreApi"/> class using the given base path.
      /// </summary>
      /// <param name="basePath">Base path of the API</param>
      public UploadStoreApi(string basePath)
      {
          // Settings from the global configuration are merged with this instance's base path. A
          // null base path is passed into the merge as it stands.
          this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
              Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
              new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
          );
          // The client built here belongs to this instance, and Dispose releases it.
          this.ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(this.Configuration.BasePath);
          // One ApiClient object serves as both the synchronous and the asynchronous client.
          this.Client = this.ApiClient;
          this.AsynchronousClient = this.ApiClient;
          // The default factory replaces the field initialiser, which returns null and so never
          // turns a response into an exception.
          this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="UploadStoreApi"/> class using the given configuration.
      /// </summary>
      /// <param name="configuration">An instance of Configuration.</param>
      public UploadStoreApi(Norderio.Partner.Api.Client.Shared.Configuration configuration)
      {
          // A null configuration is rejected before any merging takes place.
          if (configuration == null) throw new ArgumentNullException(nameof(configuration));

          // The given configuration is merged with the global instance, not used as it stands.
          this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
              Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
              configuration
          );
          // The base path comes from the merged configuration, so a global base path applies
          // whenever the given one leaves it unset.
          this.ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(this.Configuration.BasePath);
          // Sync and async calls share one client object.
          this.Client = this.ApiClient;
          this.AsynchronousClient = this.ApiClient;
          // The default factory is installed here, as it is in every other constructor.
          this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="UploadStoreApi"/> class using the given HttpClient.
      /// </summary>
      /// <param name="client">An instance of HttpClient.</param>
      /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient.</param>
      public UploadStoreApi(HttpClient client, HttpClientHandler handler = null) : this(client, (string)null, handler)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="UploadStoreApi"/> class using the given HttpClient and base path.
      /// </summary>
      /// <param name="client">An instance of HttpClient.</param>
      /// <param name="basePath">Base path of the API</param>
      /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient.</param>
      public UploadStoreApi(HttpClient client, string basePath, HttpClientHandler handler = null)
      {
          // A null HttpClient is rejected before any configuration work starts.
          if (client == null) throw new ArgumentNullException(nameof(client));

          // Only the base path comes from the caller. Every other setting comes from the global
          // configuration.
          this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
              Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
              new Norderio.Partner.Api.Client.Shared.Configuration { BasePath = basePath }
          );
          // The ApiClient wraps the caller's HttpClient and the optional handler.
          this.ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(client, this.Configuration.BasePath, handler);
          // Both call styles share this wrapper.
          this.Client = this.ApiClient;
          this.AsynchronousClient = this.ApiClient;
          // The default exception factory is installed.
          this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="UploadStoreApi"/> class using the given HttpClient and configuration.
      /// </summary>
      /// <param name="client">An instance of HttpClient.</param>
      /// <param name="configuration">An instance of Configuration.</param>
      /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient.</param>
      public UploadStoreApi(HttpClient client, Norderio.Partner.Api.Client.Shared.Configuration configuration, HttpClientHandler handler = null)
      {
          // Both arguments are checked before either one is used.
          if (configuration == null) throw new ArgumentNullException(nameof(configuration));
          if (client == null) throw new ArgumentNullException(nameof(client));

          // The caller's configuration is merged with the global instance.
          this.Configuration = Norderio.Partner.Api.Client.Shared.Configuration.MergeConfigurations(
              Norderio.Partner.Api.Client.Shared.GlobalConfiguration.Instance,
              configuration
          );
          // The merged base path is used with the supplied HttpClient.
          this.ApiClient = new Norderio.Partner.Api.Client.Shared.ApiClient(client, this.Configuration.BasePath, handler);
          // Both call styles share one ApiClient.
          this.Client = this.ApiClient;
          this.AsynchronousClient = this.ApiClient;
          // The default exception factory is installed.
          this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="UploadStoreApi"/> class using the given clients and configuration.
      /// </summary>
      /// <param name="client">The client interface for synchronous API access.</param>
      /// <param name="asyncClient">The client interface for asynchronous API access.</param>
      /// <param name="configuration">The configuration object.</param>
      public UploadStoreApi(Norderio.Partner.Api.Client.Shared.ISynchronousClient client, Norderio.Partner.Api.Client.Shared.IAsynchronousClient asyncClient, Norderio.Partner.Api.Client.Shared.IReadableConfiguration configuration)
      {
          // All three dependencies are required. Each null is reported under its own parameter
          // name.
          if (client == null) throw new ArgumentNullException(nameof(client));
          if (asyncClient == null) throw new ArgumentNullException(nameof(asyncClient));
          if (configuration == null) throw new ArgumentNullException(nameof(configuration));

          // This constructor creates no ApiClient, so ApiClient stays null and Dispose releases
          // nothing that the caller supplied.
          this.Client = client;
          this.AsynchronousClient = asyncClient;
          // The configuration is used as given, with no merge against the global instance.
          this.Configuration = configuration;
          // The default exception factory is installed.
          this.ExceptionFactory = Norderio.Partner.Api.Client.Shared.Configuration.DefaultExceptionFactory;
      }

      /// <summary>
      /// Disposes resources if they were created by us
      /// </summary>
      public void Dispose()
      {
          // Dispose(true) releases the owned ApiClient, and the finalizer is then suppressed.
          Dispose(true);
          // This call needs no finalizer in this class to be declared.
          GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Disposes the underlying API client when disposing and not yet disposed.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
          // The client is released only on an explicit dispose, and only once. Calling Dispose
          // again does nothing.
          if (disposing && !_isDisposed)
          {
              // ApiClient is null when the instance was built from the client interfaces, and the
              // null-conditional operator skips it in that case.
              this.ApiClient?.Dispose();
          }

          // The flag is set even when disposing is false, so a later Dispose(true) will no longer
          // release the client.
          _isDisposed = true;
      }

      /// <summary>
      /// Holds the ApiClient if created
      /// </summary>
      public Norderio.Partner.Api.Client.Shared.ApiClient ApiClient { get; set; } = null;

      /// <summary>
      /// The client for accessing this underlying API asynchronously.
      /// </summary>
      public Norderio.Partner.Api.Client.Shared.IAsynchronousClient AsynchronousClient { get; set; }

      /// <summary>
      /// The client for accessing this underlying API synchronously.
      /// </summary>
      public Norderio.Partner.Api.Client.Shared.ISynchronousClient Client { get; set; }

      /// <summary>
      /// Gets the base path of the API client.
      /// </summary>
      /// <value>The base path</value>
      public string GetBasePath()
      {
          // This reads the configuration, not the ApiClient. The two can differ once either
          // property has been reassigned.
          return this.Configuration.BasePath;
      }

      /// <summary>
      /// Gets or sets the configuration object
      /// </summary>
      /// <value>An instance of the Configuration</value>
      public Norderio.Partner.Api.Client.Shared.IReadableConfiguration Configuration { get; set; }

      /// <summary>
      /// Provides a factory method hook for the creation of exceptions.
      /// </summary>
      public Norderio.Partner.Api.Client.Shared.ExceptionFactory ExceptionFactory
      {
          // A delegate that combines several handlers is rejected on every read, because only one
          // exception can be returned per response.
          get
          {
              // A null factory passes this check, and each call site then skips the exception
              // check entirely.
              if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
              {
                  // This is thrown on read, not when the value is assigned, so a multicast
                  // delegate is first noticed at the next API call.
                  throw new InvalidOperationException("ExceptionFactory does not support multicast delegates.");
              }
              // A single-target delegate is returned unchanged.
              return _exceptionFactory;
          }
          // Any delegate is accepted here. The multicast check runs only in the getter.
          set { _exceptionFactory = value; }
      }

      /// <summary>
      /// Starts an evidence upload and begins the upload transaction process.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="evidenceId">Evidence ID</param>
      /// <param name="attachFileRequest">Request to get a file ID for an &#x60;evidenceId&#x60;. (optional)</param>
      /// <returns>AttachFile200Response</returns>
      public Norderio.Partner.Api.Client.Evidence.Model.AttachFile200Response AttachFile(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.AttachFileRequest attachFileRequest = default(Norderio.Partner.Api.Client.Evidence.Model.AttachFileRequest))
      {
          // This is the sync wrapper. It returns only the deserialized body and drops the status
          // code and headers.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.AttachFile200Response> localVarResponse = AttachFileWithHttpInfo(agencyId, evidenceId, attachFileRequest);
          // Data may be null if the body was empty, or if the factory did not raise an exception
          // for an error response.
          return localVarResponse.Data;
      }

      /// <summary>
      /// Starts an evidence upload and begins the upload transaction process.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="evidenceId">Evidence ID</param>
      /// <param name="attachFileRequest">Request to get a file ID for an &#x60;evidenceId&#x60;. (optional)</param>
      /// <returns>ApiResponse of AttachFile200Response</returns>
      public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.AttachFile200Response> AttachFileWithHttpInfo(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.AttachFileRequest attachFileRequest = default(Norderio.Partner.Api.Client.Evidence.Model.AttachFileRequest))
      {
          // A fresh options object is created for each call, so headers from one call never carry
          // over to the next.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
            "application/json"
          };

          string[] _accepts = new string[] {
            "application/json"
          };

          // The JSON content type tells the server how the request body is serialised.
          var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

          var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is set only when a type was chosen from the list.
          if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

          // These path parameter names must match the placeholders in the route template below.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          // A null request is allowed, and it is sent as the body as it stands.
          localVarRequestOptions.Data = attachFileRequest;

          // A bearer token is added only when one is configured and no Authorization header is
          // already present. Skipping an existing header avoids adding it twice.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request
          var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Evidence.Model.AttachFile200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/files", localVarRequestOptions, this.Configuration);

          // Error handling goes through the factory, so an error status only throws when the
          // factory returns an exception for it.
          if (this.ExceptionFactory != null)
          {
              // The operation name passed here lets the factory report which call failed.
              Exception exception = this.ExceptionFactory("AttachFile", localVarResponse);
              if (exception != null) throw exception;
          }

          // The full response is returned, including the status and headers.
          return localVarResponse;
      }

      /// <summary>
      /// Completes an evidence upload process and returns a 200 response.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="evidenceId">Evidence Id representing the evidence object that you are uploading a file to</param>
      /// <param name="completeEvidenceRequest">Request to complete an evidence upload process. (optional)</param>
      /// <returns>CompleteEvidence200Response</returns>
      public Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidence200Response CompleteEvidence(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidenceRequest completeEvidenceRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidenceRequest))
      {
          // This is the sync wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidence200Response> localVarResponse = CompleteEvidenceWithHttpInfo(agencyId, evidenceId, completeEvidenceRequest);
          // Data may be null when the factory lets an error response through.
          return localVarResponse.Data;
      }

      /// <summary>
      /// Completes an evidence upload process and returns a 200 response.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="evidenceId">Evidence Id representing the evidence object that you are uploading a file to</param>
      /// <param name="completeEvidenceRequest">Request to complete an evidence upload process. (optional)</param>
      /// <returns>ApiResponse of CompleteEvidence200Response</returns>
      public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidence200Response> CompleteEvidenceWithHttpInfo(System.Guid agencyId, System.Guid evidenceId, Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidenceRequest completeEvidenceRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidenceRequest))
      {
          // A new options object is used for each request.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
            "application/json"
          };

          string[] _accepts = new string[] {
            "application/json"
          };

          // A JSON body is declared.
          var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

          var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added only when one was chosen.
          if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

          // The names must match the {agencyId} and {evidenceId} placeholders in the route.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          // A null completion request is allowed.
          localVarRequestOptions.Data = completeEvidenceRequest;

          // A bearer token is added only if there is no Authorization header yet.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request
          var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Evidence.Model.CompleteEvidence200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/complete-evidence", localVarRequestOptions, this.Configuration);

          // Only the factory decides whether this response becomes an exception.
          if (this.ExceptionFactory != null)
          {
              Exception exception = this.ExceptionFactory("CompleteEvidence", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The response is returned with its status and headers.
          return localVarResponse;
      }

      /// <summary>
      /// Completes a file upload process and returns a 200 response.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency Id</param>
      /// <param name="evidenceId">Evidence Id representing the evidence object that you are uploading a file to</param>
      /// <param name="fileID">File Id representing a file to finalize the file write operations for</param>
      /// <param name="completeFileRequest">Request to complete a file upload process. (optional)</param>
      /// <returns>CompleteFile200Response</returns>
      public Norderio.Partner.Api.Client.Evidence.Model.CompleteFile200Response CompleteFile(System.Guid agencyId, System.Guid evidenceId, string fileID, Norderio.Partner.Api.Client.Evidence.Model.CompleteFileRequest completeFileRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CompleteFileRequest))
      {
          // This is the sync wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CompleteFile200Response> localVarResponse = CompleteFileWithHttpInfo(agencyId, evidenceId, fileID, completeFileRequest);
          // Data may be null when no exception was raised.
          return localVarResponse.Data;
      }

      /// <summary>
      /// Completes a file upload process and returns a 200 response.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency Id</param>
      /// <param name="evidenceId">Evidence Id representing the evidence object that you are uploading a file to</param>
      /// <param name="fileID">File Id representing a file to finalize the file write operations for</param>
      /// <param name="completeFileRequest">Request to complete a file upload process. (optional)</param>
      /// <returns>ApiResponse of CompleteFile200Response</returns>
      public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CompleteFile200Response> CompleteFileWithHttpInfo(System.Guid agencyId, System.Guid evidenceId, string fileID, Norderio.Partner.Api.Client.Evidence.Model.CompleteFileRequest completeFileRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CompleteFileRequest))
      {
          // verify the required parameter 'fileID' is set
          if (fileID == null)
              throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'fileID' when calling UploadStoreApi->CompleteFile");

          // The null check above runs before any request state is built.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
            "application/json"
          };

          string[] _accepts = new string[] {
            "application/json"
          };

          // A JSON body is declared.
          var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

          var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added only when one was chosen.
          if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

          // The key "fileID" matches the {fileID} placeholder in this route exactly, including its
          // capitalisation.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          localVarRequestOptions.PathParameters.Add("fileID", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(fileID)); // path parameter
          // A null completion request is allowed.
          localVarRequestOptions.Data = completeFileRequest;

          // A bearer token is added only when none is already set.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request
          var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Evidence.Model.CompleteFile200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/files/{fileID}/complete-file", localVarRequestOptions, this.Configuration);

          // The factory decides whether this response throws.
          if (this.ExceptionFactory != null)
          {
              Exception exception = this.ExceptionFactory("CompleteFile", localVarResponse);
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
      /// <returns>CreateEvidence200Response</returns>
      public Norderio.Partner.Api.Client.Evidence.Model.CreateEvidence200Response CreateEvidence(System.Guid agencyId, Norderio.Partner.Api.Client.Evidence.Model.CreateEvidenceRequest createEvidenceRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CreateEvidenceRequest))
      {
          // This is the sync wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CreateEvidence200Response> localVarResponse = CreateEvidenceWithHttpInfo(agencyId, createEvidenceRequest);
          // Data may be null when the factory returns no exception.
          return localVarResponse.Data;
      }

      /// <summary>
      /// Creates a new evidence
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency ID</param>
      /// <param name="createEvidenceRequest">Request to create evidence (optional)</param>
      /// <returns>ApiResponse of CreateEvidence200Response</returns>
      public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.CreateEvidence200Response> CreateEvidenceWithHttpInfo(System.Guid agencyId, Norderio.Partner.Api.Client.Evidence.Model.CreateEvidenceRequest createEvidenceRequest = default(Norderio.Partner.Api.Client.Evidence.Model.CreateEvidenceRequest))
      {
          // This request has only an agency path parameter, because the evidence does not exist
          // yet.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          string[] _contentTypes = new string[] {
            "application/json"
          };

          string[] _accepts = new string[] {
            "application/json"
          };

          // A JSON body is declared.
          var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

          var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added only when one was chosen.
          if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

          // Only {agencyId} is in this route.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          // A null create request is allowed.
          localVarRequestOptions.Data = createEvidenceRequest;

          // A bearer token is added only when none is present.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request
          var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Evidence.Model.CreateEvidence200Response>("/v1/agencies/{agencyId}/evidence", localVarRequestOptions, this.Configuration);

          // The factory decides whether this response throws.
          if (this.ExceptionFactory != null)
          {
              Exception exception = this.ExceptionFactory("CreateEvidence", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The full response is returned, including headers.
          return localVarResponse;
      }

      /// <summary>
      /// Cancels an evidence upload and returns a 200 response.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency Id</param>
      /// <param name="evidenceId">Evidence Id</param>
      /// <returns>V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response</returns>
      public Norderio.Partner.Api.Client.Evidence.Model.V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost(System.Guid agencyId, System.Guid evidenceId)
      {
          // This is the sync wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response> localVarResponse = V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePostWithHttpInfo(agencyId, evidenceId);
          // Data may be null when no exception was raised.
          return localVarResponse.Data;
      }

      /// <summary>
      /// Cancels an evidence upload and returns a 200 response.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency Id</param>
      /// <param name="evidenceId">Evidence Id</param>
      /// <returns>ApiResponse of V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response</returns>
      public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response> V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePostWithHttpInfo(System.Guid agencyId, System.Guid evidenceId)
      {
          // This call sends no body.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          // The list of content types is empty, so whether a Content-Type header is sent depends
          // on what SelectHeaderContentType returns for an empty array.
          string[] _contentTypes = new string[] {
          };

          string[] _accepts = new string[] {
            "application/json"
          };

          // The header is added only for a non-null result.
          var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

          // JSON is still accepted in the response.
          var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

          // This route uses the v2 "agency" path shape, not the v1 "agencies" shape used by the
          // other calls.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter

          // A bearer token is added only when none is set.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request
          var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Evidence.Model.V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response>("/v2/ingestion/agency/{agencyId}/evidence/{evidenceId}/cancel-evidence", localVarRequestOptions, this.Configuration);

          // The factory decides whether this response throws.
          if (this.ExceptionFactory != null)
          {
              Exception exception = this.ExceptionFactory("V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The full response is returned.
          return localVarResponse;
      }

      /// <summary>
      /// Request to write a binary file block for an open file_id.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency UUID</param>
      /// <param name="evidenceId">Evidence UUID</param>
      /// <param name="fileId">Unique File ID</param>
      /// <param name="contentType">Request to write binary file (optional)</param>
      /// <param name="xFileBlock">Descriptor of file being uploaded. (optional)</param>
      /// <param name="body"> (optional)</param>
      /// <returns>WriteBlock200Response</returns>
      public Norderio.Partner.Api.Client.Evidence.Model.WriteBlock200Response WriteBlock(System.Guid agencyId, System.Guid evidenceId, string fileId, string contentType = default(string), string xFileBlock = default(string), Norderio.Partner.Api.Client.Shared.FileParameter body = default(Norderio.Partner.Api.Client.Shared.FileParameter))
      {
          // This is the sync wrapper that returns only the body.
          Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.WriteBlock200Response> localVarResponse = WriteBlockWithHttpInfo(agencyId, evidenceId, fileId, contentType, xFileBlock, body);
          // Data may be null when no exception was raised.
          return localVarResponse.Data;
      }

      /// <summary>
      /// Request to write a binary file block for an open file_id.
      /// </summary>
      /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
      /// <param name="agencyId">Agency UUID</param>
      /// <param name="evidenceId">Evidence UUID</param>
      /// <param name="fileId">Unique File ID</param>
      /// <param name="contentType">Request to write binary file (optional)</param>
      /// <param name="xFileBlock">Descriptor of file being uploaded. (optional)</param>
      /// <param name="body"> (optional)</param>
      /// <returns>ApiResponse of WriteBlock200Response</returns>
      public Norderio.Partner.Api.Client.Shared.ApiResponse<Norderio.Partner.Api.Client.Evidence.Model.WriteBlock200Response> WriteBlockWithHttpInfo(System.Guid agencyId, System.Guid evidenceId, string fileId, string contentType = default(string), string xFileBlock = default(string), Norderio.Partner.Api.Client.Shared.FileParameter body = default(Norderio.Partner.Api.Client.Shared.FileParameter))
      {
          // verify the required parameter 'fileId' is set
          if (fileId == null)
              throw new Norderio.Partner.Api.Client.Shared.ApiException(400, "Missing required parameter 'fileId' when calling UploadStoreApi->WriteBlock");

          // The null check on fileId runs before any request state is built.
          Norderio.Partner.Api.Client.Shared.RequestOptions localVarRequestOptions = new Norderio.Partner.Api.Client.Shared.RequestOptions();

          // The body is raw bytes, not JSON.
          string[] _contentTypes = new string[] {
            "application/octet-stream"
          };

          string[] _accepts = new string[] {
            "application/json"
          };

          // The default binary content type is added first.
          var localVarContentType = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderContentType(_contentTypes);
          if (localVarContentType != null) localVarRequestOptions.HeaderParameters.Add("Content-Type", localVarContentType);

          var localVarAccept = Norderio.Partner.Api.Client.Shared.ClientUtils.SelectHeaderAccept(_accepts);
          // The Accept header is added only when one was chosen.
          if (localVarAccept != null) localVarRequestOptions.HeaderParameters.Add("Accept", localVarAccept);

          // The three keys match the placeholders in the write route.
          localVarRequestOptions.PathParameters.Add("agencyId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(agencyId)); // path parameter
          localVarRequestOptions.PathParameters.Add("evidenceId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(evidenceId)); // path parameter
          localVarRequestOptions.PathParameters.Add("fileId", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(fileId)); // path parameter
          // The caller's MIME type replaces the default Content-Type added above.
          if (contentType != null)
              localVarRequestOptions.HeaderParameters["Content-Type"] = Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(contentType); // header parameter
          // The block descriptor header is sent only when the caller gives one.
          if (xFileBlock != null)
              localVarRequestOptions.HeaderParameters.Add("X-File-Block", Norderio.Partner.Api.Client.Shared.ClientUtils.ParameterToString(xFileBlock)); // header parameter
          // The body is the FileParameter that wraps the stream for this block.
          localVarRequestOptions.Data = body;

          // A bearer token is added only when none is present.
          if (!String.IsNullOrEmpty(this.Configuration.AccessToken) && !localVarRequestOptions.HeaderParameters.ContainsKey("Authorization"))
          {
              localVarRequestOptions.HeaderParameters.Add("Authorization", "Bearer " + this.Configuration.AccessToken);
          }

          // make the HTTP request
          var localVarResponse = this.Client.Post<Norderio.Partner.Api.Client.Evidence.Model.WriteBlock200Response>("/v1/agencies/{agencyId}/evidence/{evidenceId}/files/{fileId}", localVarRequestOptions, this.Configuration);

          // The factory decides whether this response throws.
          if (this.ExceptionFactory != null)
          {
              Exception exception = this.ExceptionFactory("WriteBlock", localVarResponse);
              // The exception from the factory is thrown as returned.
              if (exception != null) throw exception;
          }

          // The full response is returned.
          return localVarResponse;
      }
    }
}
