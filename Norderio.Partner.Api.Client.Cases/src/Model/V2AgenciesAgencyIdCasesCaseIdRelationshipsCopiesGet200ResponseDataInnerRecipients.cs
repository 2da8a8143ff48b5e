using System.Linq;
using System.Text;
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Model for one recipient of a case copy. Newtonsoft reads the DataMember names, so each JSON
    /// key comes from the attribute and not from the property name.
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__cases__caseId__relationships_copies_get_200_response_data_inner_recipients")]
    public class V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients : IEquatable<V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients" /> class.
        /// </summary>
        /// <param name="id">The userId field identifies the user.</param>
        /// <param name="name">If the user is an agency member, this value will be the same as the user name, otherwise it will be the agency name.</param>
        /// <param name="firstName">firstName.</param>
        /// <param name="lastName">lastName.</param>
        /// <param name="badgeId">badgeId.</param>
        /// <param name="type">type.</param>
        /// <param name="dateCreated">The date a new case relationship was created</param>
        public V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients(string id = default(string), string name = default(string), string firstName = default(string), string lastName = default(string), string badgeId = default(string), string type = default(string), DateTime dateCreated = default(DateTime))
        {
            // Every argument is optional. Omitted strings stay null, and an omitted date stays
            // DateTime.MinValue.
            Id = id;
            Name = name;
            FirstName = firstName;
            LastName = lastName;
            BadgeId = badgeId;
            Type = type;
            // With EmitDefaultValue false on this member, a DateCreated left at DateTime.MinValue
            // is dropped from the JSON output instead of being written as that date.
            DateCreated = dateCreated;
        }

        /// <summary>
        /// The userId field identifies the user.
        /// </summary>
        /// <value>The userId field identifies the user.</value>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// If the user is an agency member, this value will be the same as the user name, otherwise it will be the agency name.
        /// </summary>
        /// <value>If the user is an agency member, this value will be the same as the user name, otherwise it will be the agency name.</value>
        [DataMember(Name = "name", EmitDefaultValue = true)]
        public string Name { get; set; }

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
        /// Gets or Sets BadgeId
        /// </summary>
        [DataMember(Name = "badgeId", EmitDefaultValue = false)]
        public string BadgeId { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }

        /// <summary>
        /// The date a new case relationship was created
        /// </summary>
        /// <value>The date a new case relationship was created</value>
        [DataMember(Name = "dateCreated", EmitDefaultValue = false)]
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The text is built in a fixed order: opening text, then one labelled segment per
            // property, then closing text. Null strings append as nothing, so a missing Id gives
            // an empty value and does not throw.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(jg.ard(25421));
            stringBuilder.Append(jg.ard(25574)).Append(Id).Append(jg.ard(25583));
            stringBuilder.Append(jg.ard(25577)).Append(Name).Append(jg.ard(25583));
            stringBuilder.Append(jg.ard(25584)).Append(FirstName).Append(jg.ard(25583));
            stringBuilder.Append(jg.ard(25542)).Append(LastName).Append(jg.ard(25583));
            stringBuilder.Append(jg.ard(25557)).Append(BadgeId).Append(jg.ard(25583));
            stringBuilder.Append(jg.ard(25561)).Append(Type).Append(jg.ard(25583));
            // DateCreated is appended with the current culture's DateTime format, so this text can
            // differ between machines and should not be parsed back.
            stringBuilder.Append(jg.ard(25120)).Append(DateCreated).Append(jg.ard(25583));
            stringBuilder.Append(jg.ard(25136));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serialization follows the DataMember settings. A null Name is written as "name":
            // null because its EmitDefaultValue is true, while null Id, FirstName, LastName,
            // BadgeId and Type are left out entirely.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null argument, or an object of any other type, becomes null through "as" and so
            // compares unequal.
            return this.Equals(input as V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients);
        }

        /// <summary>
        /// Returns true if V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients instances are equal
        /// </summary>
        /// <param name="input">Instance of V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V2AgenciesAgencyIdCasesCaseIdRelationshipsCopiesGet200ResponseDataInnerRecipients input)
        {
            // Nothing is equal to null, even an instance whose fields are all null.
            if (input == null)
            {
                return false;
            }
            // Every field must match, compared ordinally and case-sensitively. The string ==
            // operator already treats two nulls as equal, so a null on only one side fails here.
            return
                (
                    Id == input.Id ||
                    (Id != null &&
                    Id.Equals(input.Id))
                ) &&
                (
                    Name == input.Name ||
                    (Name != null &&
                    Name.Equals(input.Name))
                ) &&
                (
                    FirstName == input.FirstName ||
                    (FirstName != null &&
                    FirstName.Equals(input.FirstName))
                ) &&
                (
                    LastName == input.LastName ||
                    (LastName != null &&
                    LastName.Equals(input.LastName))
                ) &&
                (
                    BadgeId == input.BadgeId ||
                    (BadgeId != null &&
                    BadgeId.Equals(input.BadgeId))
                ) &&
                (
                    Type == input.Type ||
                    (Type != null &&
                    Type.Equals(input.Type))
                ) &&
                (
                    DateCreated == input.DateCreated ||
                    DateCreated.Equals(input.DateCreated)
                );
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are declared, so validation always succeeds, even when every field is
            // empty.
            yield break;
        }
    }
}
