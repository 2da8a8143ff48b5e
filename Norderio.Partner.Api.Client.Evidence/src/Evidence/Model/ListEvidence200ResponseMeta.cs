using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseMeta
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_meta")]
    public partial class ListEvidence200ResponseMeta
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseMeta" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListEvidence200ResponseMeta() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseMeta" /> class.
        /// </summary>
        public ListEvidence200ResponseMeta(int count = default)
        {
            this.Count = count;
        }

        /// <summary>
        /// Gets or Sets Count
        /// </summary>
        [DataMember(Name = "count", EmitDefaultValue = false)]
        public int Count { get; set; }
    }
}
