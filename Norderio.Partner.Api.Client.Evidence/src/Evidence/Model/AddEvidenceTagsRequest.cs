using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// AddEvidenceTagsRequest
    /// </summary>
    [DataContract(Name = "AddEvidenceTags_request")]
    public partial class AddEvidenceTagsRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddEvidenceTagsRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected AddEvidenceTagsRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEvidenceTagsRequest" /> class.
        /// </summary>
        public AddEvidenceTagsRequest(List<string> tags = default)
        {
            this.Tags = tags;
        }

        /// <summary>
        /// Gets or Sets Tags
        /// </summary>
        [DataMember(Name = "tags", EmitDefaultValue = false)]
        public List<string> Tags { get; set; }
    }
}
