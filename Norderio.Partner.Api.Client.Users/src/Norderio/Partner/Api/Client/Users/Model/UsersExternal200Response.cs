using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// Users of other agencies.
    /// </summary>
    [DataContract(Name = "UsersExternal_200_response")]
    public class UsersExternal200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternal200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UsersExternal200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternal200Response" /> class.
        /// </summary>
        /// <param name="data">The users found.</param>
        public UsersExternal200Response(List<UsersExternal200ResponseDataInner> data = default)
        {
            Data = data;
        }

        /// <summary>
        /// The users found.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<UsersExternal200ResponseDataInner> Data { get; set; }
    }
}
