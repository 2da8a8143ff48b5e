using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// A case.
    /// </summary>
    [DataContract(Name = "GetCase200ResponseData")]
    public class GetCase200ResponseData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200ResponseData" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetCase200ResponseData() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200ResponseData" /> class.
        /// </summary>
        /// <param name="id">The case identifier.</param>
        /// <param name="attributes">The case attributes.</param>
        public GetCase200ResponseData(Guid id = default(Guid), GetCase200ResponseDataAttributes attributes = default(GetCase200ResponseDataAttributes))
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
        public GetCase200ResponseDataAttributes Attributes { get; set; }
    }
}
