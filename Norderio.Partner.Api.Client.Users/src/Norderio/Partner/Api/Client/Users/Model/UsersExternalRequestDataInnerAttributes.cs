using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Norderio.Partner.Api.Client;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// UsersExternalRequestDataInnerAttributes
    /// </summary>
    [DataContract(Name = "UsersExternalRequestDataInnerAttributes")]
    public class UsersExternalRequestDataInnerAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternalRequestDataInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UsersExternalRequestDataInnerAttributes() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternalRequestDataInnerAttributes" /> class.
        /// </summary>
        /// <param name="agencyId">The agency of the user, sent as domain (required).</param>
        public UsersExternalRequestDataInnerAttributes(string agencyId)
        {
            // The domain is stored unchecked even though it is described as required. A null
            // domain is omitted on output because of EmitDefaultValue = false, and nothing here
            // rejects it.
            Domain = agencyId;
        }

        /// <summary>
        /// Gets or Sets Domain
        /// </summary>
        [DataMember(Name = "domain", EmitDefaultValue = false)]
        public string Domain { get; set; }
    }
}
