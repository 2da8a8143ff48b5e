/*
 * Holds one media stream's probed properties, read from snake_case keys through data-contract
 * members, and derives its kind and frame rate from them. Types checks CodecType against the three
 * codec-type constants, and FramesPerSecond parses the average frame-rate fraction first, then
 * falls back to the real frame-rate fraction. Two kinds of equality sit side by side. Equals and
 * GetHashCode compare nearly every probed field plus Tags. IsSameComparer checks only index, codec
 * and shape fields, so two probes of one stream that differ in timing or bitrate still match.
 * ToString builds a short label and maps a few reserved negative indexes to fixed text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace INPUT.Lib.Models;
using System.Runtime.Serialization;

/// <summary>
/// [DataContract] makes serialization opt-in, so data-contract serializers skip members without
/// [DataMember], such as Disposition, Md5Hash and the computed properties.
/// </summary>
[DataContract]
public class Stream : IEquatable<Stream>, INamedStream
{
    /// <summary>
    /// IsVideo, IsAudio and IsSubtitle compare CodecType to these values ignoring case, so "VIDEO"
    /// also counts as video there.
    /// </summary>
    public const string VideoCodecType = "video";
    public const string AudioCodecType = "audio";
    public const string SubtitleCodecType = "subtitle";

    /// <summary>
    /// One shared instance of the looser comparer: pass it to Distinct, a set or a dictionary to
    /// treat streams as the same when only their identifying fields agree.
    /// </summary>
    public static IEqualityComparer<Stream> IsSameComparer { get; } = new SameComparer();

    private sealed class SameComparer : IEqualityComparer<Stream>
    {
        /// <summary>
        /// Any null argument gives false, even when both are null. Otherwise the same instance is
        /// equal, and distinct instances must agree on index, codec name, type and tag string,
        /// width, height, channel count and layout, and bits per sample, with strings compared
        /// ordinally.
        /// </summary>
        public bool Equals(Stream? left, Stream? right)
        {
            if(left is null || right is null)
            {
                return false;
            }

            if(ReferenceEquals(left, right))
            {
                return true;
            }

            return left.Index == right.Index
                && string.Equals(left.CodecName, right.CodecName, StringComparison.Ordinal)
                && string.Equals(left.CodecType, right.CodecType, StringComparison.Ordinal)
                && string.Equals(left.CodecTagString, right.CodecTagString, StringComparison.Ordinal)
                && left.Width == right.Width
                && left.Height == right.Height
                && left.Channels == right.Channels
                && string.Equals(left.ChannelLayout, right.ChannelLayout, StringComparison.Ordinal)
                && left.BitsPerSample == right.BitsPerSample;
        }

        /// <summary>
        /// Folds in exactly the nine fields that Equals compares, so streams it calls the same hash
        /// alike. Each step multiplies by 397 and XORs the next field, null strings count as 0, and
        /// unchecked lets overflow wrap.
        /// </summary>
        public int GetHashCode(Stream obj)
        {
            unchecked
            {
                var value = obj.Index;
                value = (value * 397) ^ (obj.CodecName?.GetHashCode(StringComparison.Ordinal) ?? 0);
                value = (value * 397) ^ (obj.CodecType?.GetHashCode(StringComparison.Ordinal) ?? 0);
                value = (value * 397) ^ (obj.CodecTagString?.GetHashCode(StringComparison.Ordinal) ?? 0);
                value = (value * 397) ^ obj.Width;
                value = (value * 397) ^ obj.Height;
                value = (value * 397) ^ obj.Channels.GetHashCode();
                value = (value * 397) ^ (obj.ChannelLayout?.GetHashCode(StringComparison.Ordinal) ?? 0);
                value = (value * 397) ^ (obj.BitsPerSample);

                return value;
            }
        }
    }

    /// <summary>
    /// Position of the stream in its container. ToString treats -1, -2 and -3 as reserved values
    /// with fixed labels.
    /// </summary>
    [DataMember(Name = "index")]
    public int Index { get; set; }

    /// <summary>
    /// Left out of both equality checks and the hash. Name returns it for INamedStream.
    /// </summary>
    [DataMember(Name = "channel_name")]
    public string ChannelName { get; set; }

    [DataMember(Name = "codec_name")]
    public string CodecName { get; set; }

    [DataMember(Name = "profile")]
    public string Profile { get; set; }

    [DataMember(Name = "codec_type")]
    public string CodecType { get; set; }

    [DataMember(Name = "codec_time_base")]
    public string CodecTimeBase { get; set; }

    [DataMember(Name = "codec_tag_string")]
    public string CodecTagString { get; set; }

    [DataMember(Name = "codec_tag")]
    public string CodecTag { get; set; }

    /// <summary>
    /// Stays 0 unless set. ToString prints Width and Height as WxH for video streams.
    /// </summary>
    [DataMember(Name = "width")]
    public int Width { get; set; }

    [DataMember(Name = "height")]
    public int Height { get; set; }

    [DataMember(Name = "has_b_frames")]
    public bool HasBFrames { get; set; }

    [DataMember(Name = "sample_fmt")]
    public string SampleFormat { get; set; }
    /// <summary>
    /// ToString prints this in Hz for audio streams.
    /// </summary>
    [DataMember(Name = "sample_rate")]
    public int SampleRate { get; set; }
    /// <summary>
    /// A short value, hashed through GetHashCode so its 16 bits can join the int hash.
    /// </summary>
    [DataMember(Name = "channels")]
    public short Channels { get; set; }
    [DataMember(Name = "channel_layout")]
    public string ChannelLayout { get; set; }

    /// <summary>
    /// The bits per sample for the media stream.
    /// </summary>
    /// <remarks>
    /// "0" means the media player needs to figure it out.
    /// </remarks>
    [DataMember(Name = "bits_per_sample")]
    public int BitsPerSample { get; set; }
    /// <summary>
    /// Kept as raw text. Both equality and hashing compare the string, not the ratio it describes.
    /// </summary>
    [DataMember(Name = "sample_aspect_ratio")]
    public string SampleAspectRatio { get; set; }

    [DataMember(Name = "display_aspect_ratio")]
    public string DisplayAspectRatio { get; set; }

    [DataMember(Name = "pix_fmt")]
    public string PixelFormat { get; set; }
    [DataMember(Name = "level")]
    public int Level { get; set; }

    [DataMember(Name = "color_range")]
    public string ColorRange { get; set; }
    [DataMember(Name = "color_space")]
    public string ColorSpace { get; set; }

    /// <summary>
    /// Fraction text such as "25/1". FramesPerSecond uses it only when AverageFrameRate gives no
    /// value.
    /// </summary>
    [DataMember(Name = "r_frame_rate")]
    public string RFrameRate { get; set; }

    /// <summary>
    /// Fraction text that FramesPerSecond parses first; "30000/1001" gives about 29.97.
    /// </summary>
    [DataMember(Name = "avg_frame_rate")]
    public string AverageFrameRate { get; set; }

    [DataMember(Name = "time_base")]
    public string TimeBase { get; set; }  // e.g. TBR 1/1200

    /// <summary>
    /// The Presentation Time Stamp of the first frame in the stream
    /// </summary>
    [DataMember(Name = "start_pts")]
    public long StartPts { get; set; }

    /// <summary>
    /// Compared with == as a decimal, so 1.0 and 1.00 count as equal.
    /// </summary>
    [DataMember(Name = "start_time")]
    public decimal StartTime { get; set; }

    [DataMember(Name = "duration_ts")]
    public long DurationTs { get; set; }

    [DataMember(Name = "duration")]
    public double Duration { get; set; }

    /// <summary>
    /// The bitrate of this particular video/audio/subtitle stream.
    /// </summary>
    [DataMember(Name = "bit_rate")]
    public long BitRate { get; set; }

    [DataMember(Name = "nb_frames")]
    public long NumberOfFrames { get; set; }

    /// <summary>
    /// Compared through the static object.Equals, so two null collections are equal and a null
    /// against a set collection is not. The hash uses 0 for null.
    /// </summary>
    [DataMember(Name = "tags")]
    public TagCollection Tags { get; set; }

    /// <summary>
    /// Stores the estimated fps value.
    /// </summary>
    /// <remarks>If the value is null, it means the information was not estimated.</remarks>
    [IgnoreDataMember]
    public double? EstimatedFramesPerSecond { get; set; }

    /// <summary>
    /// Whether the container marks this stream as the default of its kind.
    /// </summary>
    public Disposition Disposition { get; set; }



    /// <summary>
    /// The granular <see cref="StreamTypes"/> for the stream.
    /// </summary>
    public StreamTypes Types
               {
                   // Checks video, then audio, then subtitle. A null CodecType, or any other value
                   // such as "data", yields Unknown.
                   get
                   {
                       if(IsVideo)
                           return StreamTypes.Video;
                       if(IsAudio)
                           return StreamTypes.Audio;
                       if(IsSubtitle)
                           return StreamTypes.Subtitle;
                       return StreamTypes.Unknown;
                   }
               }

               /// <summary>
               /// The average rate wins when it parses to a value. With AverageFrameRate "0/0" and
               /// RFrameRate "24/1", the first parse returns null and the result is 24. The result
               /// is null only when both give nothing.
               /// </summary>
               public double? FramesPerSecond =>
                   ParseFramesPerSecond(AverageFrameRate) ?? ParseFramesPerSecond(RFrameRate);

               /// <summary>
               /// Has no [DataMember] and no equality check reads it, so two streams that differ
               /// only here are equal.
               /// </summary>
               public string Md5Hash { get; set; }

               /// <summary>
               /// Part of the data contract under recording_name, but both equality checks and the
               /// hash ignore it.
               /// </summary>
               [DataMember(Name = "recording_name")]
               public string RecordingName { get; set; }

               public string Name => ChannelName;



        /// <summary>
        /// Explicit interface member: a caller holding an INamedStream gets this same instance
        /// back.
        /// </summary>
        Stream INamedStream.Stream => this;

        /// <summary>
        /// Computes the time_base codec parameter as a 
        /// <see cref="Ratio" />.
        /// </summary>
        public virtual Ratio GetTimeBaseRatio() => Ratio.Parse(TimeBase);

        public bool IsVideo => string.Equals(CodecType, VideoCodecType, StringComparison.OrdinalIgnoreCase);

        public bool IsAudio => string.Equals(CodecType, AudioCodecType, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Private; only Types uses it.
        /// </summary>
        private bool IsSubtitle => string.Equals(CodecType, SubtitleCodecType, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Compares this object to the other given Stream object and checks if they are equal.
        /// </summary>
        /// <param name="other">The other object we are comparing ourselves to.</param>
        /// <returns>True if the streams are equal, false otherwise.</returns>
        public bool Equals(Stream? other)
        {
            if(other is null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares every data member except ChannelName and RecordingName, with ordinal,
            // case-sensitive strings. Unmarked members such as Md5Hash, Disposition and
            // EstimatedFramesPerSecond are left out as well.
            return Index == other.Index && string.Equals(CodecName, other.CodecName, StringComparison.Ordinal)
                                        && string.Equals(Profile, other.Profile, StringComparison.Ordinal)
                                        && string.Equals(CodecType, other.CodecType, StringComparison.Ordinal)
                                        && string.Equals(CodecTimeBase, other.CodecTimeBase, StringComparison.Ordinal)
                                        && string.Equals(CodecTagString, other.CodecTagString,
                                                         StringComparison.Ordinal)
                                        && string.Equals(CodecTag, other.CodecTag, StringComparison.Ordinal)
                                        && Width == other.Width && Height == other.Height && HasBFrames == other.HasBFrames && string.Equals(SampleFormat, other.SampleFormat, StringComparison.Ordinal)
                && SampleRate == other.SampleRate
                && Channels == other.Channels
                && string.Equals(ChannelLayout, other.ChannelLayout, StringComparison.Ordinal)
                && BitsPerSample == other.BitsPerSample
                && string.Equals(SampleAspectRatio, other.SampleAspectRatio, StringComparison.Ordinal)
                && string.Equals(DisplayAspectRatio, other.DisplayAspectRatio, StringComparison.Ordinal)
                && string.Equals(PixelFormat, other.PixelFormat, StringComparison.Ordinal)
                && Level == other.Level
                && string.Equals(ColorRange, other.ColorRange, StringComparison.Ordinal)
                && string.Equals(ColorSpace, other.ColorSpace, StringComparison.Ordinal)
                && string.Equals(RFrameRate, other.RFrameRate, StringComparison.Ordinal)
                && string.Equals(AverageFrameRate, other.AverageFrameRate, StringComparison.Ordinal)
                        && string.Equals(TimeBase, other.TimeBase, StringComparison.Ordinal)
                        && StartPts == other.StartPts
                        && StartTime == other.StartTime
                        && DurationTs == other.DurationTs
                        && Duration == other.Duration
                        && BitRate == other.BitRate
                        && NumberOfFrames == other.NumberOfFrames
                        && Equals(Tags, other.Tags);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if(obj is null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact runtime type check, so a subclass instance never equals a plain Stream even
            // when all fields match. This keeps the comparison symmetric.
            if(obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Stream)obj);
        }

        /// <summary>
        /// Mixes the same fields Equals compares, in the same order, so equal streams produce equal
        /// hashes. It multiplies by 397 and XORs each field, and overflow wraps under unchecked.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Index;
                hashCode = (hashCode * 397) ^ (CodecName?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (Profile?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (CodecType?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (CodecTimeBase?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (CodecTagString?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (CodecTag?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ Width;
                hashCode = (hashCode * 397) ^ Height;
                hashCode = (hashCode * 397) ^ HasBFrames.GetHashCode();
                hashCode = (hashCode * 397) ^ (SampleFormat?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ SampleRate;
                hashCode = (hashCode * 397) ^ Channels.GetHashCode();
                hashCode = (hashCode * 397) ^ (ChannelLayout?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ BitsPerSample;
                hashCode = (hashCode * 397) ^ (SampleAspectRatio?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (DisplayAspectRatio?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (PixelFormat?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ Level;
                hashCode = (hashCode * 397) ^ (ColorRange?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (ColorSpace?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (RFrameRate?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (AverageFrameRate?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ (TimeBase?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hashCode = (hashCode * 397) ^ StartPts.GetHashCode();
                hashCode = (hashCode * 397) ^ StartTime.GetHashCode();
                hashCode = (hashCode * 397) ^ DurationTs.GetHashCode();
                hashCode = (hashCode * 397) ^ Duration.GetHashCode();
                hashCode = (hashCode * 397) ^ BitRate.GetHashCode();
                hashCode = (hashCode * 397) ^ NumberOfFrames.GetHashCode();
                // Uses TagCollection's value-based hash, which agrees with the Equals(Tags,
                // other.Tags) check.
                hashCode = (hashCode * 397) ^ (Tags?.GetHashCode() ?? 0);

                return hashCode;
            }
        }

        /// <summary>
        /// Computes the frame rate from either the codec's r_frame_rate or avg_frame_rate property.
        /// </summary>
        /// <returns>The frames per second of the associated stream, or null if it is not available or cannot be parsed.</returns>
        private static double? ParseFramesPerSecond(string value)
        {
            // Null, empty or whitespace text means the rate is unknown.
            if(String.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            // Only text with exactly one slash is accepted. "25" or "1/2/3" fall through to null.
            string[] parts = value.Split('/');
            if(parts.Length == 2)
            {
                // Invariant culture means a '.' decimal point parses the same whatever the
                // machine's locale.
                double divisor = Convert.ToDouble(parts[1], CultureInfo.InvariantCulture);

                // If the divisor is zero, return null.
                if(Math.Abs(divisor) < double.Epsilon)
                {
                    return null;
                }

                // Numerator over denominator, so "30000/1001" gives 29.97002997...
                return Convert.ToDouble(parts[0], CultureInfo.InvariantCulture) / divisor;
            }

            // It had unexpected content.
            return null;
        }

        public override string ToString()
        {
            // Negative indexes -1, -2 and -3 print fixed labels in place of any stream details.
            switch(Index)
            {
                case -1:
                    return "Default";
                case -2:
                    return "Video streams";
                case -3:
                    return "Audio streams";
                default:
                    {
                        // Holds text appended inside the parentheses. It stays empty unless one of
                        // the cases below matches.
                        string extra = string.Empty;

                        // Other codec types, and null, leave the extra text empty.
                        switch(CodecType)
                        {
                            case VideoCodecType:
                                extra = $" {Width}x{Height}";
                                break;
                            case AudioCodecType:
                                extra = $" {SampleRate} Hz";
                                break;
                        }

                        // For example, index 0, video, h264 at 1920 by 1080 gives "0 - video (h264
                        // 1920x1080)". An audio stream at 48000 gives " 48000 Hz" as its extra
                        // text.
                        return $"{Index} - {CodecType} ({CodecName}{extra})";
                    }
            }
        }
    }
