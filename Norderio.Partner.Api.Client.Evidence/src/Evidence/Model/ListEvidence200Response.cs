using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200Response
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response")]
    public partial class ListEvidence200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListEvidence200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200Response" /> class.
        /// </summary>
        public ListEvidence200Response(List<ListEvidence200ResponseDataInner> data = default, ListEvidence200ResponseMeta meta = default)
        {
            this.Data = data;
            this.Meta = meta;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<ListEvidence200ResponseDataInner> Data { get; set; }

        /// <summary>
        /// Gets or Sets Meta
        /// </summary>
        [DataMember(Name = "meta", EmitDefaultValue = false)]
        public ListEvidence200ResponseMeta Meta { get; set; }
    }
}
