using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// The users of an agency.
    /// </summary>
    [DataContract(Name = "ListUsers_200_response")]
    public class ListUsers200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListUsers200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListUsers200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListUsers200Response" /> class.
        /// </summary>
        /// <param name="data">The users.</param>
        public ListUsers200Response(List<ListUsers200ResponseDataInner> data = default)
        {
            Data = data;
        }

        /// <summary>
        /// The users.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<ListUsers200ResponseDataInner> Data { get; set; }
    }
}
