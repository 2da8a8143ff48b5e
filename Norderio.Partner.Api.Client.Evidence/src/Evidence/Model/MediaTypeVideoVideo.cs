using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// MediaTypeVideoVideo
    /// </summary>
    [DataContract(Name = "mediaTypeVideo_video")]
    public partial class MediaTypeVideoVideo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaTypeVideoVideo" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected MediaTypeVideoVideo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaTypeVideoVideo" /> class.
        /// </summary>
        public MediaTypeVideoVideo(string mimeType = default, decimal? duration = default, List<string> markers = default)
        {
            this.MimeType = mimeType;
            this.Duration = duration;
            this.Markers = markers;
        }

        /// <summary>
        /// Gets or Sets MimeType
        /// </summary>
        [DataMember(Name = "mimeType", EmitDefaultValue = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or Sets Duration
        /// </summary>
        [DataMember(Name = "duration", EmitDefaultValue = false)]
        public decimal? Duration { get; set; }

        /// <summary>
        /// Gets or Sets Markers
        /// </summary>
        [DataMember(Name = "markers", EmitDefaultValue = false)]
        public List<string> Markers { get; set; }
    }
}
