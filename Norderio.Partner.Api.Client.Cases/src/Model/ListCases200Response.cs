using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// A page of the cases of an agency.
    /// </summary>
    [DataContract(Name = "ListCases200Response")]
    public class ListCases200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCases200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCases200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListCases200Response" /> class.
        /// </summary>
        /// <param name="data">The cases.</param>
        /// <param name="meta">Paging information.</param>
        public ListCases200Response(List<ListCases200ResponseDataInner> data = default(List<ListCases200ResponseDataInner>), ListCases200ResponseMeta meta = default(ListCases200ResponseMeta))
        {
            this.Data = data;
            this.Meta = meta;
        }

        /// <summary>
        /// The cases.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<ListCases200ResponseDataInner> Data { get; set; }

        /// <summary>
        /// Paging information.
        /// </summary>
        [DataMember(Name = "meta", EmitDefaultValue = false)]
        public ListCases200ResponseMeta Meta { get; set; }
    }
}
