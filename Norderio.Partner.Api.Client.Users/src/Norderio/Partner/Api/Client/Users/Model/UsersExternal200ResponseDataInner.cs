using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Norderio.Partner.Api.Client;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// UsersExternal200ResponseDataInner
    /// </summary>
    [DataContract(Name = "UsersExternal200ResponseDataInner")]
    public class UsersExternal200ResponseDataInner
    {
        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; } = "user";

        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternal200ResponseDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UsersExternal200ResponseDataInner() { }
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or Sets Attributes
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public UsersExternal200ResponseDataInnerAttributes Attributes { get; set; }
    }
}
