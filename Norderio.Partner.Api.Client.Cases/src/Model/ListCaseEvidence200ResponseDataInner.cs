using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Evidence of a case.
    /// </summary>
    [DataContract(Name = "ListCaseEvidence200ResponseDataInner")]
    public class ListCaseEvidence200ResponseDataInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCaseEvidence200ResponseDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCaseEvidence200ResponseDataInner() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListCaseEvidence200ResponseDataInner" /> class.
        /// </summary>
        /// <param name="id">The evidence identifier.</param>
        public ListCaseEvidence200ResponseDataInner(string id = default(string))
        {
            this.Id = id;
        }

        /// <summary>
        /// The evidence identifier.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }
    }
}
