/*
 * Computes a per-stream hash by passing the file's source path, the stream index and the forced
 * input codec to the metadata service. The extension method then stores a non-blank result on the
 * stream model. Stream here is the project's model type, not System.IO.Stream.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using Stream = INPUT.Lib.Models.Stream;

namespace INPUT.Lib.Utilities
{

  public class HashingHelper : IHashingHelper
  {
    private readonly IMetadataService _MetadataService;

    /// <summary>
    /// Helper class to calculate the hash of a given video stream
    /// </summary>
    public HashingHelper(IMetadataService metadataService)
    {
      _MetadataService = metadataService ?? throw new ArgumentNullException(nameof(metadataService));
    }

    public async Task<string> CalculateStreamHash(
        VideoFileInfo currentFile, 
        BaseInputNodeData nodeData,
        int streamIndex,
        IProgress<ProcessingProgress> progress,
        CancellationToken token
      )
    {
      ArgumentNullException.ThrowIfNull(currentFile);
      ArgumentNullException.ThrowIfNull(nodeData);

      // A file without a source path returns an empty string, and the service is not called.
      if (currentFile.SourceFilePath is { } path)
      {
        return await
          _MetadataService
            .GetStreamHash
            (
              path,
              streamIndex,
              nodeData.ForceInputCodec,
              progress,
              token
            ).ConfigureAwait(false);
      }

      return "";
    }

  }

  public static class HashingHelperMixins
  {
    public static async Task<string> CalculateStreamHash(
      this IHashingHelper hashingHelper,
      VideoFileInfo currentFile,
      BaseInputNodeData nodeData,
      Stream stream,
      CancellationToken cancellationToken
    )
    {
      ArgumentNullException.ThrowIfNull(stream);
      // This overload passes no progress reporter.
      var hash = await
        hashingHelper.CalculateStreamHash
        (
          currentFile,
          nodeData,
          stream.Index,
          null,
          cancellationToken
        ).ConfigureAwait(false);
      // A null, empty or blank hash leaves the stream's existing Md5Hash unchanged, but it is
      // still returned.
      if (!string.IsNullOrWhiteSpace(hash))
      {
        stream.Md5Hash = hash;
      }
      return hash;
    }

  }
}
