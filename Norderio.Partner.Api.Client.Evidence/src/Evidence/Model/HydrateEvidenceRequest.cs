using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// HydrateEvidenceRequest
    /// </summary>
    [DataContract(Name = "HydrateEvidence_request")]
    public partial class HydrateEvidenceRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HydrateEvidenceRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected HydrateEvidenceRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="HydrateEvidenceRequest" /> class.
        /// </summary>
        public HydrateEvidenceRequest(HydrateEvidenceRequestData data = default)
        {
            this.Data = data;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public HydrateEvidenceRequestData Data { get; set; }
    }
}
