using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// A user a case refers to (such as its owner).
    /// </summary>
    [DataContract(Name = "UserRelationship")]
    public class UserRelationship
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRelationship" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UserRelationship() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserRelationship" /> class.
        /// </summary>
        /// <param name="id">The user identifier.</param>
        /// <param name="relationships">Relationships of the user.</param>
        public UserRelationship(string id = default(string), UserRelationshipRelationships relationships = default(UserRelationshipRelationships))
        {
            this.Id = id;
            this.Relationships = relationships;
        }

        /// <summary>
        /// The user identifier.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Relationships of the user.
        /// </summary>
        [DataMember(Name = "relationships", EmitDefaultValue = false)]
        public UserRelationshipRelationships Relationships { get; set; }
    }
}
