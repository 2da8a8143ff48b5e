using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Attributes of a listed case.
    /// </summary>
    [DataContract(Name = "ListCases200ResponseDataInnerAttributes")]
    public class ListCases200ResponseDataInnerAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCases200ResponseDataInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCases200ResponseDataInnerAttributes() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListCases200ResponseDataInnerAttributes" /> class.
        /// </summary>
        /// <param name="title">The case title.</param>
        /// <param name="description">The case description.</param>
        /// <param name="status">The case status.</param>
        /// <param name="createdOn">When the case was created.</param>
        /// <param name="lastModified">When the case was last changed.</param>
        /// <param name="owner">The case owner.</param>
        public ListCases200ResponseDataInnerAttributes(string title = default(string), string description = default(string), CaseStatus? status = default(CaseStatus?), DateTime createdOn = default(DateTime), DateTime lastModified = default(DateTime), UserRelationship owner = default(UserRelationship))
        {
            this.Title = title;
            this.Description = description;
            this.Status = status;
            this.CreatedOn = createdOn;
            this.LastModified = lastModified;
            this.Owner = owner;
        }

        /// <summary>
        /// The case title.
        /// </summary>
        [DataMember(Name = "title", EmitDefaultValue = false)]
        public string Title { get; set; }

        /// <summary>
        /// The case description.
        /// </summary>
        [DataMember(Name = "description", EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// The case status.
        /// </summary>
        [DataMember(Name = "status", EmitDefaultValue = false)]
        public CaseStatus? Status { get; set; }

        /// <summary>
        /// When the case was created.
        /// </summary>
        [DataMember(Name = "createdOn", EmitDefaultValue = false)]
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// When the case was last changed.
        /// </summary>
        [DataMember(Name = "lastModified", EmitDefaultValue = false)]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// The case owner.
        /// </summary>
        [DataMember(Name = "owner", EmitDefaultValue = false)]
        public UserRelationship Owner { get; set; }
    }
}
