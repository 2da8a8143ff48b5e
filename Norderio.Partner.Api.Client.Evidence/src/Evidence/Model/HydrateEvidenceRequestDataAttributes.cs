using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// HydrateEvidenceRequestDataAttributes
    /// </summary>
    [DataContract(Name = "HydrateEvidence_request_data_attributes")]
    public partial class HydrateEvidenceRequestDataAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HydrateEvidenceRequestDataAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected HydrateEvidenceRequestDataAttributes() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="HydrateEvidenceRequestDataAttributes" /> class.
        /// </summary>
        public HydrateEvidenceRequestDataAttributes(List<Guid> evidenceIds = default)
        {
            this.EvidenceIds = evidenceIds;
        }

        /// <summary>
        /// Gets or Sets EvidenceIds
        /// </summary>
        [DataMember(Name = "evidenceIds", EmitDefaultValue = false)]
        public List<Guid> EvidenceIds { get; set; }
    }
}
