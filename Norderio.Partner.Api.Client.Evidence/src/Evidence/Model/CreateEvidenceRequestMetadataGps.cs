using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CreateEvidenceRequestMetadataGps
    /// </summary>
    [DataContract(Name = "CreateEvidence_request_metadata_gps")]
    public partial class CreateEvidenceRequestMetadataGps
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadataGps" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CreateEvidenceRequestMetadataGps() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadataGps" /> class.
        /// </summary>
        public CreateEvidenceRequestMetadataGps(List<Poi> pois = default)
        {
            this.Pois = pois;
        }

        /// <summary>
        /// Gets or Sets Pois
        /// </summary>
        [DataMember(Name = "pois", EmitDefaultValue = false)]
        public List<Poi> Pois { get; set; }
    }
}
