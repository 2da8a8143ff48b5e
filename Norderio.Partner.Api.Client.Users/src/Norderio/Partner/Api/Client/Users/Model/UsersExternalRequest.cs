using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Norderio.Partner.Api.Client;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// UsersExternalRequest
    /// </summary>
    [DataContract(Name = "UsersExternalRequest")]
    public class UsersExternalRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternalRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UsersExternalRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternalRequest" /> class.
        /// </summary>
        /// <param name="data">data (required).</param>
        public UsersExternalRequest(List<UsersExternalRequestDataInner> data)
        {
            // The list reference is stored, not copied. Later changes made to the caller's list
            // show up in the request, and a null list leaves "data" out of the output.
            Data = data;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<UsersExternalRequestDataInner> Data { get; set; }
    }
}
