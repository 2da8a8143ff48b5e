using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// GetEvidence200ResponseData
    /// </summary>
    [DataContract(Name = "GetEvidence_200_response_data")]
    public partial class GetEvidence200ResponseData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseData" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetEvidence200ResponseData() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseData" /> class.
        /// </summary>
        public GetEvidence200ResponseData(string id = default, string type = default, ListEvidence200ResponseDataInnerAttributes attributes = default, GetEvidence200ResponseDataRelationships relationships = default, GetEvidence200ResponseDataMeta meta = default)
        {
            this.Id = id;
            this.Type = type;
            this.Attributes = attributes;
            this.Relationships = relationships;
            this.Meta = meta;
        }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }

        /// <summary>
        /// Gets or Sets Attributes
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public ListEvidence200ResponseDataInnerAttributes Attributes { get; set; }

        /// <summary>
        /// Gets or Sets Relationships
        /// </summary>
        [DataMember(Name = "relationships", EmitDefaultValue = false)]
        public GetEvidence200ResponseDataRelationships Relationships { get; set; }

        /// <summary>
        /// Gets or Sets Meta
        /// </summary>
        [DataMember(Name = "meta", EmitDefaultValue = false)]
        public GetEvidence200ResponseDataMeta Meta { get; set; }
    }
}
