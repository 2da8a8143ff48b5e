using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// One user of an agency.
    /// </summary>
    [DataContract(Name = "ListUsers_200_response_data_inner")]
    public class ListUsers200ResponseDataInner
    {
        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; } = "user";

        /// <summary>
        /// Initializes a new instance of the <see cref="ListUsers200ResponseDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListUsers200ResponseDataInner() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListUsers200ResponseDataInner" /> class.
        /// </summary>
        /// <param name="id">ID of the user.</param>
        /// <param name="attributes">attributes.</param>
        public ListUsers200ResponseDataInner(Guid id = default, ListUsers200ResponseDataInnerAttributes attributes = default)
        {
            Id = id;
            Attributes = attributes;
        }

        /// <summary>
        /// ID of the user.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or Sets Attributes
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public ListUsers200ResponseDataInnerAttributes Attributes { get; set; }
    }
}
