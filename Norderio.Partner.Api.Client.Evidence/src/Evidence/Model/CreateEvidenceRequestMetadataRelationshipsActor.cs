using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CreateEvidenceRequestMetadataRelationshipsActor
    /// </summary>
    [DataContract(Name = "CreateEvidence_request_metadata_relationships_actor")]
    public partial class CreateEvidenceRequestMetadataRelationshipsActor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadataRelationshipsActor" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CreateEvidenceRequestMetadataRelationshipsActor() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadataRelationshipsActor" /> class.
        /// </summary>
        public CreateEvidenceRequestMetadataRelationshipsActor(Owner owner = default)
        {
            this.Owner = owner;
        }

        /// <summary>
        /// Gets or Sets Owner
        /// </summary>
        [DataMember(Name = "owner", EmitDefaultValue = false)]
        public Owner Owner { get; set; }
    }
}
