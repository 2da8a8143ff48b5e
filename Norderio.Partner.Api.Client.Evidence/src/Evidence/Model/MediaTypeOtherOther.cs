using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// MediaTypeOtherOther
    /// </summary>
    [DataContract(Name = "mediaTypeOther_other")]
    public partial class MediaTypeOtherOther
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaTypeOtherOther" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected MediaTypeOtherOther() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaTypeOtherOther" /> class.
        /// </summary>
        public MediaTypeOtherOther(string mimeType = default)
        {
            this.MimeType = mimeType;
        }

        /// <summary>
        /// Gets or Sets MimeType
        /// </summary>
        [DataMember(Name = "mimeType", EmitDefaultValue = false)]
        public string MimeType { get; set; }
    }
}
