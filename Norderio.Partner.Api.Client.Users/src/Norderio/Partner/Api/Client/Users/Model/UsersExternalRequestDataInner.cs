using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Norderio.Partner.Api.Client;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// UsersExternalRequestDataInner
    /// </summary>
    [DataContract(Name = "UsersExternalRequestDataInner")]
    public class UsersExternalRequestDataInner
    {
        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; } = "user";

        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternalRequestDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UsersExternalRequestDataInner() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternalRequestDataInner" /> class.
        /// </summary>
        /// <param name="id">ID of the user.</param>
        /// <param name="attributes">attributes.</param>
        public UsersExternalRequestDataInner(string id = default, UsersExternalRequestDataInnerAttributes attributes = default)
        {
            Id = id;
            Attributes = attributes;
        }
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or Sets Attributes
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public UsersExternalRequestDataInnerAttributes Attributes { get; set; }
    }
}
