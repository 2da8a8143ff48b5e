using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// A case of the list.
    /// </summary>
    [DataContract(Name = "ListCases200ResponseDataInner")]
    public class ListCases200ResponseDataInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCases200ResponseDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCases200ResponseDataInner() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListCases200ResponseDataInner" /> class.
        /// </summary>
        /// <param name="id">The case identifier.</param>
        /// <param name="attributes">The case attributes.</param>
        public ListCases200ResponseDataInner(Guid id = default(Guid), ListCases200ResponseDataInnerAttributes attributes = default(ListCases200ResponseDataInnerAttributes))
        {
            this.Id = id;
            this.Attributes = attributes;
        }

        /// <summary>
        /// The case identifier.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// The case attributes.
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public ListCases200ResponseDataInnerAttributes Attributes { get; set; }
    }
}
