using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CreateEvidenceRequestMetadataRelationships
    /// </summary>
    [DataContract(Name = "CreateEvidence_request_metadata_relationships")]
    public partial class CreateEvidenceRequestMetadataRelationships
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadataRelationships" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CreateEvidenceRequestMetadataRelationships() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadataRelationships" /> class.
        /// </summary>
        public CreateEvidenceRequestMetadataRelationships(CreateEvidenceRequestMetadataRelationshipsActor actor = default)
        {
            this.Actor = actor;
        }

        /// <summary>
        /// Gets or Sets Actor
        /// </summary>
        [DataMember(Name = "actor", EmitDefaultValue = false)]
        public CreateEvidenceRequestMetadataRelationshipsActor Actor { get; set; }
    }
}
