using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// MediaTypeOther
    /// </summary>
    [DataContract(Name = "mediaTypeOther")]
    public partial class MediaTypeOther
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaTypeOther" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected MediaTypeOther() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaTypeOther" /> class.
        /// </summary>
        public MediaTypeOther(MediaTypeOtherOther other = default)
        {
            this.Other = other;
        }

        /// <summary>
        /// Gets or Sets Other
        /// </summary>
        [DataMember(Name = "other", EmitDefaultValue = false)]
        public MediaTypeOtherOther Other { get; set; }
    }
}
