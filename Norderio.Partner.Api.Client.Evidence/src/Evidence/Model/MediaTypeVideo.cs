using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// MediaTypeVideo
    /// </summary>
    [DataContract(Name = "mediaTypeVideo")]
    public partial class MediaTypeVideo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaTypeVideo" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected MediaTypeVideo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaTypeVideo" /> class.
        /// </summary>
        public MediaTypeVideo(MediaTypeVideoVideo video = default)
        {
            this.Video = video;
        }

        /// <summary>
        /// Gets or Sets Video
        /// </summary>
        [DataMember(Name = "video", EmitDefaultValue = false)]
        public MediaTypeVideoVideo Video { get; set; }
    }
}
