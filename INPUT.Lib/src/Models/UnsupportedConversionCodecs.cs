/*
 * Lists video codecs treated as unsupported for conversion, with a case-insensitive check by codec
 * name.
 */
using Norderio.Ffmpeg.Codec;
using System;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Models;

public static class UnsupportedConversionCodecs
{
   // Codecs that Microsoft say are supported, but actually cause breakages - Bug VA-3188
   public static IReadOnlySet<CodecId> VideoCodecs { get; } = new HashSet<CodecId>
   {
      CodecId.Hevc,
      CodecId.H264
   };

   /// <summary>
   /// A null name returns false.
   /// </summary>
   public static bool IsUnsupportedVideoCodecName(string codecName) => codecName != null && _VideoCodecNames.Value.Contains(codecName);

   /// <summary>
   /// Built once, on first lookup, from the names of the VideoCodecs entries.
   /// </summary>
   private static readonly Lazy<HashSet<string>> _VideoCodecNames =
      new(() => VideoCodecs.Select(id => id.GetName()).ToHashSet(StringComparer.OrdinalIgnoreCase));
}
