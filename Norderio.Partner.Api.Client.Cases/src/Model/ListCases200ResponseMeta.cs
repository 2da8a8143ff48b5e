using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Paging information of a case list.
    /// </summary>
    [DataContract(Name = "ListCases200ResponseMeta")]
    public class ListCases200ResponseMeta
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCases200ResponseMeta" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCases200ResponseMeta() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListCases200ResponseMeta" /> class.
        /// </summary>
        /// <param name="count">Total number of cases.</param>
        /// <param name="limit">Page size.</param>
        /// <param name="offset">Offset of the page.</param>
        public ListCases200ResponseMeta(int count = default(int), int limit = default(int), int offset = default(int))
        {
            this.Count = count;
            this.Limit = limit;
            this.Offset = offset;
        }

        /// <summary>
        /// Total number of cases.
        /// </summary>
        [DataMember(Name = "count", EmitDefaultValue = false)]
        public int Count { get; set; }

        /// <summary>
        /// Page size.
        /// </summary>
        [DataMember(Name = "limit", EmitDefaultValue = false)]
        public int Limit { get; set; }

        /// <summary>
        /// Offset of the page.
        /// </summary>
        [DataMember(Name = "offset", EmitDefaultValue = false)]
        public int Offset { get; set; }
    }
}
