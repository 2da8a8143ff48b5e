using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Norderio.Partner.Api.Client;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// UsersExternal200ResponseDataInnerAttributes
    /// </summary>
    [DataContract(Name = "UsersExternal200ResponseDataInnerAttributes")]
    public class UsersExternal200ResponseDataInnerAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternal200ResponseDataInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UsersExternal200ResponseDataInnerAttributes() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersExternal200ResponseDataInnerAttributes" /> class.
        /// </summary>
        /// <param name="domain">domain (required).</param>
        /// <param name="firstName">firstName.</param>
        /// <param name="lastName">lastName.</param>
        /// <param name="badgeNumber">badgeNumber.</param>
        public UsersExternal200ResponseDataInnerAttributes(string domain, string firstName = default, string lastName = default, string badgeNumber = default)
        {
            // Only the domain is required. The other three default to null, and EmitDefaultValue =
            // false leaves a null member out of the serialized data-contract output instead of
            // writing it as null.
            Domain = domain;
            // No trimming or checks happen here. Each argument is stored exactly as given, and an
            // empty string is kept as empty rather than treated as absent.
            FirstName = firstName;
            LastName = lastName;
            BadgeNumber = badgeNumber;
        }

        /// <summary>
        /// Gets or Sets Domain
        /// </summary>
        [DataMember(Name = "domain", EmitDefaultValue = false)]
        public string Domain { get; set; }

        /// <summary>
        /// Gets or Sets FirstName
        /// </summary>
        [DataMember(Name = "firstName", EmitDefaultValue = false)]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or Sets LastName
        /// </summary>
        [DataMember(Name = "lastName", EmitDefaultValue = false)]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or Sets BadgeNumber
        /// </summary>
        [DataMember(Name = "badgeNumber", EmitDefaultValue = false)]
        public string BadgeNumber { get; set; }
    }
}
