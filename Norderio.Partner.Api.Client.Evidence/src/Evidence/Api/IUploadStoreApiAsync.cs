using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Api;

public interface IUploadStoreApiAsync : IApiAccessor
{
    #region Asynchronous Operations
    /// <summary>
    /// Attach a file
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="attachFileRequest"> (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of AttachFile200Response</returns>
    System.Threading.Tasks.Task<AttachFile200Response> AttachFileAsync(Guid agencyId, Guid evidenceId, AttachFileRequest? attachFileRequest = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Attach a file
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="attachFileRequest"> (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of ApiResponse (AttachFile200Response)</returns>
    System.Threading.Tasks.Task<ApiResponse<AttachFile200Response>> AttachFileWithHttpInfoAsync(Guid agencyId, Guid evidenceId, AttachFileRequest? attachFileRequest = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Complete an evidence
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="completeEvidenceRequest"> (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of CompleteEvidence200Response</returns>
    System.Threading.Tasks.Task<CompleteEvidence200Response> CompleteEvidenceAsync(Guid agencyId, Guid evidenceId, CompleteEvidenceRequest? completeEvidenceRequest = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Complete an evidence
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="completeEvidenceRequest"> (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of ApiResponse (CompleteEvidence200Response)</returns>
    System.Threading.Tasks.Task<ApiResponse<CompleteEvidence200Response>> CompleteEvidenceWithHttpInfoAsync(Guid agencyId, Guid evidenceId, CompleteEvidenceRequest? completeEvidenceRequest = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Complete a file
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="fileID"></param>
    /// <param name="completeFileRequest"> (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of CompleteFile200Response</returns>
    System.Threading.Tasks.Task<CompleteFile200Response> CompleteFileAsync(Guid agencyId, Guid evidenceId, string fileID, CompleteFileRequest? completeFileRequest = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Complete a file
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="fileID"></param>
    /// <param name="completeFileRequest"> (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of ApiResponse (CompleteFile200Response)</returns>
    System.Threading.Tasks.Task<ApiResponse<CompleteFile200Response>> CompleteFileWithHttpInfoAsync(Guid agencyId, Guid evidenceId, string fileID, CompleteFileRequest? completeFileRequest = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Create an evidence
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="createEvidenceRequest"> (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of CreateEvidence200Response</returns>
    System.Threading.Tasks.Task<CreateEvidence200Response> CreateEvidenceAsync(Guid agencyId, CreateEvidenceRequest? createEvidenceRequest = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Create an evidence
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="createEvidenceRequest"> (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of ApiResponse (CreateEvidence200Response)</returns>
    System.Threading.Tasks.Task<ApiResponse<CreateEvidence200Response>> CreateEvidenceWithHttpInfoAsync(Guid agencyId, CreateEvidenceRequest? createEvidenceRequest = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Cancel evidence ingestion
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response</returns>
    System.Threading.Tasks.Task<V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response> V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePostAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Cancel evidence ingestion
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of ApiResponse (V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response)</returns>
    System.Threading.Tasks.Task<ApiResponse<V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response>> V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePostWithHttpInfoAsync(Guid agencyId, Guid evidenceId, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Initial block write
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="fileId"></param>
    /// <param name="contentType"> (optional, default to &quot;application/octet-stream&quot;)</param>
    /// <param name="xFileBlock">base64(Zero-Based Block#), base64(size)&lt;br&gt; size must be the same for all blocks except for the final block which can be smaller&lt;br&gt; a negative block# indicates that no trailing md5 value is present in the content body&lt;br&gt; a positive block# indicates that a trailing md5 base64 encoded value for the content body is present in the content body. eg: &lt;i&gt;X-FILE-BLOCK: AA==,gY1eKq6t1eqChQ==&lt;/i&gt;  (optional)</param>
    /// <param name="body">Arbitrary Byte Stream (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of WriteBlock200Response</returns>
    System.Threading.Tasks.Task<WriteBlock200Response> WriteBlockAsync(Guid agencyId, Guid evidenceId, string fileId, string? contentType = null, string? xFileBlock = null, FileParameter? body = null, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Initial block write
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="fileId"></param>
    /// <param name="contentType"> (optional, default to &quot;application/octet-stream&quot;)</param>
    /// <param name="xFileBlock">base64(Zero-Based Block#), base64(size)&lt;br&gt; size must be the same for all blocks except for the final block which can be smaller&lt;br&gt; a negative block# indicates that no trailing md5 value is present in the content body&lt;br&gt; a positive block# indicates that a trailing md5 base64 encoded value for the content body is present in the content body. eg: &lt;i&gt;X-FILE-BLOCK: AA==,gY1eKq6t1eqChQ==&lt;/i&gt;  (optional)</param>
    /// <param name="body">Arbitrary Byte Stream (optional)</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of ApiResponse (WriteBlock200Response)</returns>
    System.Threading.Tasks.Task<ApiResponse<WriteBlock200Response>> WriteBlockWithHttpInfoAsync(Guid agencyId, Guid evidenceId, string fileId, string? contentType = null, string? xFileBlock = null, FileParameter? body = null, System.Threading.CancellationToken cancellationToken = default);

    #endregion Asynchronous Operations
}
