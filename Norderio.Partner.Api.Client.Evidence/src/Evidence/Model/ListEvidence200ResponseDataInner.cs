using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseDataInner
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_data_inner")]
    public partial class ListEvidence200ResponseDataInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListEvidence200ResponseDataInner() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInner" /> class.
        /// </summary>
        public ListEvidence200ResponseDataInner(string id = default, string type = default, ListEvidence200ResponseDataInnerAttributes attributes = default, ListEvidence200ResponseDataInnerRelationships relationships = default, ListEvidence200ResponseDataInnerMeta meta = default)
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
        public ListEvidence200ResponseDataInnerRelationships Relationships { get; set; }

        /// <summary>
        /// Gets or Sets Meta
        /// </summary>
        [DataMember(Name = "meta", EmitDefaultValue = false)]
        public ListEvidence200ResponseDataInnerMeta Meta { get; set; }
    }
}
