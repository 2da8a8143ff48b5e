using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// HydrateEvidenceRequestData
    /// </summary>
    [DataContract(Name = "HydrateEvidence_request_data")]
    public partial class HydrateEvidenceRequestData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HydrateEvidenceRequestData" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected HydrateEvidenceRequestData() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="HydrateEvidenceRequestData" /> class.
        /// </summary>
        public HydrateEvidenceRequestData(string type = default, HydrateEvidenceRequestDataAttributes attributes = default)
        {
            this.Type = type;
            this.Attributes = attributes;
        }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }

        /// <summary>
        /// Gets or Sets Attributes
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public HydrateEvidenceRequestDataAttributes Attributes { get; set; }
    }
}
