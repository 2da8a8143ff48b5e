/*
 * Wraps one file's ffmpeg metadata with its optional frame index, dropping unknown streams and
 * invalid audio streams on construction. HasTimeCode comes from the index's "HasTimecode"
 * metadata, set when Index is assigned and again after LoadIndexAsync, and raises PropertyChanged
 * on change. The index type decides GpsIndex, IsAceFormat and DetectedFormat.
 */
using INPUT.Lib.Gps;
using INPUT.Lib.Indexing;
using INPUT.Lib.CalreroParser;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Models;

public class VideoFileInfo : INotifyPropertyChanged
{
   public VideoFileInfo(FfmpegMetadata metadata, IIndex index)
   {
      this.Metadata = metadata ?? throw new ArgumentNullException(nameof(metadata));
      this.Index = index;

        // The filtered list is written back into the passed metadata object, so its other holders
        // see the reduced streams. A null list stays null.
        this.Metadata.Streams = this.Metadata.Streams?
            .Where(x => x.Types != StreamTypes.Unknown
                && (!x.IsAudio || x.IsValidAudioStream())).ToList();
    }

   [JsonIgnore]
   public IIndex Index
   {
      get;
      private init
      {
         field = value;
         this.SetHasTimeCode(value);
      }
   }

   [JsonIgnore] public IGpsIndex GpsIndex
   {
      get 
      { 
         // Built once on first read, and only for an Calrero index; otherwise it stays null and is
         // built again on the next read.
         return field ??= (this.Index?.FrameSource is CalreroIndexFrameSource calreroIndexFrameSource 
            ? new CalreroParseResultGpsIndex(calreroIndexFrameSource.Result, this.Metadata.Streams)
            : null);
      }
      init;
   }

   [JsonIgnore]
   public EcomEvidenceReference? EcomEvidence { get; set; }

   public bool HasTimeCode
   {
      get;
      // Set raises PropertyChanged only when the value actually changes.
      set => this.Set(ref field, value);
   }

   public event PropertyChangedEventHandler PropertyChanged;

   private void Set<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
   {
      if (!EqualityComparer<T>.Default.Equals(field, newValue))
      {
         field = newValue;
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
   }

   public FfmpegMetadata Metadata { get; }

   public string SourceFilePath => this.Metadata.Format?.FileName;

   public string OriginalFilePath
   {
      // Falls back to the metadata file name until a value is assigned; assigning null restores
      // that fallback.
      get => field ?? this.SourceFilePath;
      set;
   }

   public bool IsAceFormat => this.Index?.FrameSource is CalreroIndexFrameSource;

   public string DetectedFormat => this.IsAceFormat ? (this.Index?.FrameSource as CalreroIndexFrameSource)?.Result.DetectedFormat : null;
   /// <summary>
   /// With no index this only resets HasTimeCode to false.
   /// </summary>
   public async Task LoadIndexAsync(CancellationToken token)
   {
      if (this.Index != null) 
      {
         await this.Index.LoadFramesAsync(token).ConfigureAwait(false);
      }

      this.SetHasTimeCode(this.Index);
   }

   private void SetHasTimeCode(IIndex index)
   {
      // Missing metadata reads as "False". A value bool.TryParse rejects, such as "yes", also
      // gives false.
      string value = index?.GetMetadataValue("HasTimecode") ?? bool.FalseString;
      bool isBool = bool.TryParse(value, out bool hasTimecode);
      this.SetHasTimeCode(isBool && hasTimecode);
   }

   private void SetHasTimeCode(bool hasTimeCode)
   {
      this.HasTimeCode = hasTimeCode;
   }
}
