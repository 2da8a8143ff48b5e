using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The evidence of a case.
    /// </summary>
    [DataContract(Name = "ListCaseEvidence200Response")]
    public class ListCaseEvidence200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCaseEvidence200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCaseEvidence200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListCaseEvidence200Response" /> class.
        /// </summary>
        /// <param name="data">The evidence.</param>
        public ListCaseEvidence200Response(List<ListCaseEvidence200ResponseDataInner> data = default(List<ListCaseEvidence200ResponseDataInner>))
        {
            this.Data = data;
        }

        /// <summary>
        /// The evidence.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<ListCaseEvidence200ResponseDataInner> Data { get; set; }
    }
}
