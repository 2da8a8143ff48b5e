using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Extensions;

namespace Norderio.Partner.Api.Client.Extensions;

public static class EvidenceExtensions
{
    private const string MasterCopyFileType = "MasterCopy";
    private const string TranscodedCopyFileType = "TranscodedCopy";

    /// <summary>
    /// Retrieves the file ID of the original copy from the evidence response.
    /// </summary>
    public static Guid? GetOriginalFileId(this GetEvidence200Response response)
    {
        // Any null link in the chain, including a null response, yields null instead of throwing.
        if (response?.Data?.Relationships?.Files?.Data == null)
        {
            return null;
        }

        // Find returns the first entry whose type matches, so when several MasterCopy files exist,
        // the earliest in the list wins.
        var masterCopy = response.Data.Relationships.Files.Data.Find(f => f.Attributes.FileType == MasterCopyFileType);
        return masterCopy?.Id;
    }

    /// <summary>
    /// Retrieves the file ID of the transcoded copy from the evidence response, or null if it is not found.
    /// </summary>
    public static Guid? GetTranscodedFileId(this GetEvidence200Response response)
    {
        if (response?.Data?.Relationships?.Files?.Data == null)
        {
            return null;
        }

        var masterCopy = response.Data.Relationships.Files.Data.Find(f => f.Attributes.FileType == TranscodedCopyFileType);
        return masterCopy?.Id;
    }

    /// <summary>
    /// Retrieves the file ID for streaming - uses transcoded file if available, otherwise uses original file.
    /// </summary>
    public static Guid? GetStreamingFileId(this GetEvidence200Response response)
    {
        // Check if transcoded file is available
        var transcodedFileId = GetTranscodedFileId(response);
        // The transcoded copy takes precedence. The original is used only when no TranscodedCopy
        // entry exists, and the result is null when neither does.
        if (transcodedFileId.HasValue)
        {
            return transcodedFileId;
        }

        // Fall back to original file
        return GetOriginalFileId(response);
    }
}
