using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CreateEvidenceRequestMetadataExternalId
    /// </summary>
    [DataContract(Name = "CreateEvidence_request_metadata_externalId")]
    public partial class CreateEvidenceRequestMetadataExternalId
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadataExternalId" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CreateEvidenceRequestMetadataExternalId() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadataExternalId" /> class.
        /// </summary>
        public CreateEvidenceRequestMetadataExternalId(string id = default)
        {
            this.Id = id;
        }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }
    }
}
