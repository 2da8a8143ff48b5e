/*
 * Holds a width and height as strings for ffmpeg settings, serialized to JSON as Width and Height;
 * integer dimensions and Size values convert into it as invariant-culture digits.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Globalization;
using Norderio.Ffmpeg.Models;
using Newtonsoft.Json;

namespace INPUT.Lib.Settings
{
    [DebuggerDisplay("FfmpegSize Width={Width} Height={Height}")]
    [JsonObject(MemberSerialization.OptIn)]
    public readonly record struct FfmpegSize
    {
        public const string UnsetValue = "-1";

        /// <summary>
        /// Json.NET uses this constructor when reading, matching the two JSON properties to its
        /// parameters by name.
        /// </summary>
        [JsonConstructor]
        public FfmpegSize(string width, string height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Invariant culture keeps the text independent of the current locale, so e.g. -1 always
        /// becomes "-1".
        /// </summary>
        public FfmpegSize(int width, int height) : this(width.ToString(CultureInfo.InvariantCulture),
            height.ToString(CultureInfo.InvariantCulture))
        {
        }

        [JsonProperty(PropertyName = "Height")]
        [Required]
        public string Height { get; init; }

        [JsonProperty(PropertyName = "Width")]
        [Required]
        public string Width { get; init; }

        public static implicit operator FfmpegSize(Size size)
        {
            return new FfmpegSize(size.Width, size.Height);
        }
    }
}
