/*
 * Extension helpers that find a stream by index and list a video file's input paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Models;
public static class VideoFileInfoMixins
{
   public static Stream? GetStream(this VideoFileInfo fileInfo, int streamIndex)
   {
      ArgumentNullException.ThrowIfNull((object?)fileInfo, nameof(fileInfo));
      ArgumentOutOfRangeException.ThrowIfNegative(streamIndex, nameof(streamIndex));

      // Returns null when streams are null or none match. SingleOrDefault throws if two share the
      // index.
      return fileInfo.Metadata.Streams?.SingleOrDefault(x => x.Index == streamIndex);
   }

   public static IEnumerable<string> GetInputFilePaths(this VideoFileInfo fileInfo)
   {
      ArgumentNullException.ThrowIfNull((object?)fileInfo, nameof(fileInfo));

      // The argument check runs eagerly here; the local iterator runs only when enumerated.
      return GetPaths();

      IEnumerable<string> GetPaths()
      {
         if (fileInfo.Index == null)
         {
            yield return fileInfo.Metadata.FfmpegUrl;
         }
         else // Build from index metadata
         {
            // Non-Ace: if StreamFile0 is set but StreamFile1 is missing, only StreamFile0 is
            // yielded. If StreamFile0 is missing, the ffmpeg URL is yielded. Ace indexes always
            // yield the URL.
            bool returnFilePath = true;
            foreach (Stream stream in fileInfo.Metadata.Streams.OrderBy(x => x.Index))
            {
               if (!fileInfo.IsAceFormat)
               {
                  string? metadata = fileInfo.Index?.GetMetadataValue($"StreamFile{stream.Index}");

                  if (string.IsNullOrWhiteSpace(metadata))
                  {
                     break; // Bad or missing index metadata
                  }

                  returnFilePath = false;
                  yield return metadata;
               }
            }

            if (returnFilePath)
            {
               yield return fileInfo.Metadata.FfmpegUrl;
            }
         }
      }
   }
}
