using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// GetEvidence200ResponseDataRelationshipsFilesDataInner
    /// </summary>
    [DataContract(Name = "GetEvidence_200_response_data_relationships_files_data_inner")]
    public partial class GetEvidence200ResponseDataRelationshipsFilesDataInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataRelationshipsFilesDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetEvidence200ResponseDataRelationshipsFilesDataInner() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataRelationshipsFilesDataInner" /> class.
        /// </summary>
        public GetEvidence200ResponseDataRelationshipsFilesDataInner(Guid id = default, string type = default, GetEvidence200ResponseDataRelationshipsFilesDataInnerAttributes attributes = default)
        {
            this.Id = id;
            this.Type = type;
            this.Attributes = attributes;
        }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }

        /// <summary>
        /// Gets or Sets Attributes
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public GetEvidence200ResponseDataRelationshipsFilesDataInnerAttributes Attributes { get; set; }
    }
}
