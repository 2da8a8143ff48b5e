using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// The attributes of a user.
    /// </summary>
    [DataContract(Name = "ListUsers_200_response_data_inner_attributes")]
    public class ListUsers200ResponseDataInnerAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListUsers200ResponseDataInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListUsers200ResponseDataInnerAttributes() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListUsers200ResponseDataInnerAttributes" /> class.
        /// </summary>
        /// <param name="firstName">firstName.</param>
        /// <param name="lastName">lastName.</param>
        /// <param name="badgeNumber">badgeNumber.</param>
        public ListUsers200ResponseDataInnerAttributes(string firstName = default, string lastName = default, string badgeNumber = default)
        {
            FirstName = firstName;
            LastName = lastName;
            BadgeNumber = badgeNumber;
        }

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
