using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;

using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Api;

/// <summary>
/// Represents a synchronous collection of methods to interact with the API endpoints
/// </summary>
public interface IUploadStoreApiSync : IApiAccessor
{
    #region Synchronous Operations
    /// <summary>
    /// Attach a file
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="attachFileRequest"> (optional)</param>
    /// <returns>AttachFile200Response</returns>
    AttachFile200Response AttachFile(Guid agencyId, Guid evidenceId, AttachFileRequest? attachFileRequest = null);

    /// <summary>
    /// Attach a file
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="attachFileRequest"> (optional)</param>
    /// <returns>ApiResponse of AttachFile200Response</returns>
    ApiResponse<AttachFile200Response> AttachFileWithHttpInfo(Guid agencyId, Guid evidenceId, AttachFileRequest? attachFileRequest = null);
    /// <summary>
    /// Complete an evidence
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="completeEvidenceRequest"> (optional)</param>
    /// <returns>CompleteEvidence200Response</returns>
    CompleteEvidence200Response CompleteEvidence(Guid agencyId, Guid evidenceId, CompleteEvidenceRequest? completeEvidenceRequest = null);

    /// <summary>
    /// Complete an evidence
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="completeEvidenceRequest"> (optional)</param>
    /// <returns>ApiResponse of CompleteEvidence200Response</returns>
    ApiResponse<CompleteEvidence200Response> CompleteEvidenceWithHttpInfo(Guid agencyId, Guid evidenceId, CompleteEvidenceRequest? completeEvidenceRequest = null);
    /// <summary>
    /// Complete a file
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="fileID"></param>
    /// <param name="completeFileRequest"> (optional)</param>
    /// <returns>CompleteFile200Response</returns>
    CompleteFile200Response CompleteFile(Guid agencyId, Guid evidenceId, string fileID, CompleteFileRequest? completeFileRequest = null);

    /// <summary>
    /// Complete a file
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <param name="fileID"></param>
    /// <param name="completeFileRequest"> (optional)</param>
    /// <returns>ApiResponse of CompleteFile200Response</returns>
    ApiResponse<CompleteFile200Response> CompleteFileWithHttpInfo(Guid agencyId, Guid evidenceId, string fileID, CompleteFileRequest? completeFileRequest = null);
    /// <summary>
    /// Create an evidence
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="createEvidenceRequest"> (optional)</param>
    /// <returns>CreateEvidence200Response</returns>
    CreateEvidence200Response CreateEvidence(Guid agencyId, CreateEvidenceRequest? createEvidenceRequest = null);

    /// <summary>
    /// Create an evidence
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="createEvidenceRequest"> (optional)</param>
    /// <returns>ApiResponse of CreateEvidence200Response</returns>
    ApiResponse<CreateEvidence200Response> CreateEvidenceWithHttpInfo(Guid agencyId, CreateEvidenceRequest? createEvidenceRequest = null);
    /// <summary>
    /// Cancel evidence ingestion
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <returns>V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response</returns>
    V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost(Guid agencyId, Guid evidenceId);

    /// <summary>
    /// Cancel evidence ingestion
    /// </summary>
    /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
    /// <param name="agencyId"></param>
    /// <param name="evidenceId"></param>
    /// <returns>ApiResponse of V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response</returns>
    ApiResponse<V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePost200Response> V2IngestionAgencyAgencyIdEvidenceEvidenceIdCancelEvidencePostWithHttpInfo(Guid agencyId, Guid evidenceId);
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
    /// <returns>WriteBlock200Response</returns>
    WriteBlock200Response WriteBlock(Guid agencyId, Guid evidenceId, string fileId, string? contentType = null, string? xFileBlock = null, FileParameter? body = null);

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
    /// <returns>ApiResponse of WriteBlock200Response</returns>
    ApiResponse<WriteBlock200Response> WriteBlockWithHttpInfo(Guid agencyId, Guid evidenceId, string fileId, string? contentType = null, string? xFileBlock = null, FileParameter? body = null);
    #endregion Synchronous Operations
}
