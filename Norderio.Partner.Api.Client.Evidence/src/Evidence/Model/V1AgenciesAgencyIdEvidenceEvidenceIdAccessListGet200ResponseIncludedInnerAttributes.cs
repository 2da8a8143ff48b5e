using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__access_list_get_200_response_included_inner_attributes")]
    public class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes : IEquatable<V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes" /> class.
        /// </summary>
        /// <param name="partnerId">The Partners unique ID..</param>
        /// <param name="externalId">The External Identifier for the User.</param>
        /// <param name="username">Username for the User Account, required for Activation.</param>
        /// <param name="status">The Status of the User..</param>
        /// <param name="substatus">The Status Reason for the User..</param>
        /// <param name="firstName">The User&#39;s First Name..</param>
        /// <param name="lastName">The User&#39;s Last Name..</param>
        /// <param name="email">The User&#39;s Email Address..</param>
        /// <param name="badgeNumber">The User&#39;s Badge Number as defined by the Agency..</param>
        /// <param name="phoneNumber">The User&#39;s Phone Number..</param>
        /// <param name="language">The User&#39;s Access Display Language Preference..</param>
        /// <param name="createdOn">The date/time of the creation of the User Account, in UTC..</param>
        /// <param name="updatedOn">The date/time the User Account was last updated, in UTC..</param>
        /// <param name="lastLoginOn">The date/time of the User&#39;s most recent login, in UTC..</param>
        /// <param name="lastInvitedOn">The date/time of the User&#39;s most recent Invitation, in UTC..</param>
        /// <param name="lastActivatedOn">The date/time of the User&#39;s most recent Activation, in UTC..</param>
        /// <param name="lastDeactivatedOn">The date/time of the User&#39;s last Deactivation, in UTC..</param>
        public V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes(string partnerId = null, string externalId = null, string username = null, string status = null, string substatus = null, string firstName = null, string lastName = null, string email = null, string badgeNumber = null, string phoneNumber = null, string language = null, DateTime createdOn = default(DateTime), DateTime updatedOn = default(DateTime), DateTime lastLoginOn = default(DateTime), DateTime lastInvitedOn = default(DateTime), DateTime lastActivatedOn = default(DateTime), DateTime? lastDeactivatedOn = null)
        {
            // Arguments are stored as given, with no checks. A null string stays null, and the
            // matching JSON member is then left out when serialized.
            PartnerId = partnerId;
            ExternalId = externalId;
            Username = username;
            Status = status;
            Substatus = substatus;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            BadgeNumber = badgeNumber;
            PhoneNumber = phoneNumber;
            Language = language;
            // A DateTime left at its default here is not omitted from the model. Because these
            // members carry EmitDefaultValue = false, ToJson leaves out any timestamp equal to
            // default(DateTime). Such a timestamp cannot be told apart from one the server never
            // sent.
            CreatedOn = createdOn;
            UpdatedOn = updatedOn;
            LastLoginOn = lastLoginOn;
            LastInvitedOn = lastInvitedOn;
            LastActivatedOn = lastActivatedOn;
            // LastDeactivatedOn is the only nullable timestamp. It is also the only member with
            // EmitDefaultValue = true, so a null value is still written to JSON as an explicit
            // null rather than dropped.
            LastDeactivatedOn = lastDeactivatedOn;
        }

        /// <summary>
        /// The Partners unique ID.
        /// </summary>
        /// <value>The Partners unique ID.</value>
        [DataMember(Name = "partnerId", EmitDefaultValue = false)]
        public string PartnerId { get; set; }

        /// <summary>
        /// The External Identifier for the User
        /// </summary>
        /// <value>The External Identifier for the User</value>
        [DataMember(Name = "externalId", EmitDefaultValue = false)]
        public string ExternalId { get; set; }

        /// <summary>
        /// Username for the User Account, required for Activation
        /// </summary>
        /// <value>Username for the User Account, required for Activation</value>
        /// <example>required for Activation</example>
        [DataMember(Name = "username", EmitDefaultValue = false)]
        public string Username { get; set; }

        /// <summary>
        /// The Status of the User.
        /// </summary>
        /// <value>The Status of the User.</value>
        [DataMember(Name = "status", EmitDefaultValue = false)]
        public string Status { get; set; }

        /// <summary>
        /// The Status Reason for the User.
        /// </summary>
        /// <value>The Status Reason for the User.</value>
        [DataMember(Name = "substatus", EmitDefaultValue = false)]
        public string Substatus { get; set; }

        /// <summary>
        /// The User&#39;s First Name.
        /// </summary>
        /// <value>The User&#39;s First Name.</value>
        [DataMember(Name = "firstName", EmitDefaultValue = false)]
        public string FirstName { get; set; }

        /// <summary>
        /// The User&#39;s Last Name.
        /// </summary>
        /// <value>The User&#39;s Last Name.</value>
        [DataMember(Name = "lastName", EmitDefaultValue = false)]
        public string LastName { get; set; }

        /// <summary>
        /// The User&#39;s Email Address.
        /// </summary>
        /// <value>The User&#39;s Email Address.</value>
        [DataMember(Name = "email", EmitDefaultValue = false)]
        public string Email { get; set; }

        /// <summary>
        /// The User&#39;s Badge Number as defined by the Agency.
        /// </summary>
        /// <value>The User&#39;s Badge Number as defined by the Agency.</value>
        [DataMember(Name = "badgeNumber", EmitDefaultValue = false)]
        public string BadgeNumber { get; set; }

        /// <summary>
        /// The User&#39;s Phone Number.
        /// </summary>
        /// <value>The User&#39;s Phone Number.</value>
        [DataMember(Name = "phoneNumber", EmitDefaultValue = false)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// The User&#39;s Access Display Language Preference.
        /// </summary>
        /// <value>The User&#39;s Access Display Language Preference.</value>
        [DataMember(Name = "language", EmitDefaultValue = false)]
        public string Language { get; set; }

        /// <summary>
        /// The date/time of the creation of the User Account, in UTC.
        /// </summary>
        /// <value>The date/time of the creation of the User Account, in UTC.</value>
        /// <example>2024-01-01T12:40:42</example>
        [DataMember(Name = "createdOn", EmitDefaultValue = false)]
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// The date/time the User Account was last updated, in UTC.
        /// </summary>
        /// <value>The date/time the User Account was last updated, in UTC.</value>
        /// <example>2024-01-01T12:00:00</example>
        [DataMember(Name = "updatedOn", EmitDefaultValue = false)]
        public DateTime UpdatedOn { get; set; }

        /// <summary>
        /// The date/time of the User&#39;s most recent login, in UTC.
        /// </summary>
        /// <value>The date/time of the User&#39;s most recent login, in UTC.</value>
        /// <example>2024-01-01T12:00:00</example>
        [DataMember(Name = "lastLoginOn", EmitDefaultValue = false)]
        public DateTime LastLoginOn { get; set; }

        /// <summary>
        /// The date/time of the User&#39;s most recent Invitation, in UTC.
        /// </summary>
        /// <value>The date/time of the User&#39;s most recent Invitation, in UTC.</value>
        /// <example>2024-01-01T12:40:42</example>
        [DataMember(Name = "lastInvitedOn", EmitDefaultValue = false)]
        public DateTime LastInvitedOn { get; set; }

        /// <summary>
        /// The date/time of the User&#39;s most recent Activation, in UTC.
        /// </summary>
        /// <value>The date/time of the User&#39;s most recent Activation, in UTC.</value>
        /// <example>2024-01-01T12:40:42</example>
        [DataMember(Name = "lastActivatedOn", EmitDefaultValue = false)]
        public DateTime LastActivatedOn { get; set; }

        /// <summary>
        /// The date/time of the User&#39;s last Deactivation, in UTC.
        /// </summary>
        /// <value>The date/time of the User&#39;s last Deactivation, in UTC.</value>
        /// <example>2024-01-01T12:40:42</example>
        [DataMember(Name = "lastDeactivatedOn", EmitDefaultValue = true)]
        public DateTime? LastDeactivatedOn { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null strings and a null LastDeactivatedOn append nothing, so an empty field and a
            // missing one look alike in this text. DateTime values are formatted with the current
            // culture, so the text differs between machines and should not be parsed back.
            StringBuilder sb = new StringBuilder();
            sb.Append(kj.axh(48752));
            sb.Append(kj.axh(48787)).Append(PartnerId).Append(kj.axh(48773));
            sb.Append(kj.axh(48771)).Append(ExternalId).Append(kj.axh(48773));
            sb.Append(kj.axh(48884)).Append(Username).Append(kj.axh(48773));
            sb.Append(kj.axh(48871)).Append(Status).Append(kj.axh(48773));
            sb.Append(kj.axh(48860)).Append(Substatus).Append(kj.axh(48773));
            sb.Append(kj.axh(48846)).Append(FirstName).Append(kj.axh(48773));
            sb.Append(kj.axh(48832)).Append(LastName).Append(kj.axh(48773));
            sb.Append(kj.axh(47411)).Append(Email).Append(kj.axh(48773));
            sb.Append(kj.axh(47401)).Append(BadgeNumber).Append(kj.axh(48773));
            sb.Append(kj.axh(47385)).Append(PhoneNumber).Append(kj.axh(48773));
            sb.Append(kj.axh(47369)).Append(Language).Append(kj.axh(48773));
            sb.Append(kj.axh(47484)).Append(CreatedOn).Append(kj.axh(48773));
            sb.Append(kj.axh(47470)).Append(UpdatedOn).Append(kj.axh(48773));
            sb.Append(kj.axh(47456)).Append(LastLoginOn).Append(kj.axh(48773));
            sb.Append(kj.axh(47440)).Append(LastInvitedOn).Append(kj.axh(48773));
            sb.Append(kj.axh(47550)).Append(LastActivatedOn).Append(kj.axh(48773));
            sb.Append(kj.axh(47530)).Append(LastDeactivatedOn).Append(kj.axh(48773));
            // The closing piece is appended only after every field, so the output always has the
            // same field order as the constructor parameters.
            sb.Append(kj.axh(47508));
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft.Json reads the DataContract and DataMember attributes, so JSON names come
            // from the DataMember names, not the C# property names. Indented formatting adds line
            // breaks, so the output is larger than a compact payload.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not this type, including null, becomes null through the cast. The
            // typed overload then returns false for it.
            return Equals(input as V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes);
        }

        /// <summary>
        /// Returns true if V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes instances are equal
        /// </summary>
        /// <param name="input">Instance of V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerAttributes input)
        {
            // A null input is never equal, which keeps x.Equals(null) false without throwing.
            if (input == null)
            {
                return false;
            }
            // Strings compare by ordinal, case-sensitive value. Two nulls count as equal, and a
            // null against a non-null never matches. DateTime equality compares ticks only and
            // ignores DateTimeKind, so a Utc and an Unspecified value with the same ticks are
            // equal. Every member must match for the result to be true. A new property needs a
            // clause here and a line in GetHashCode, or equal objects could hash differently.
            return
                (
                    PartnerId == input.PartnerId ||
                    (PartnerId != null && PartnerId.Equals(input.PartnerId))
                ) &&
                (
                    ExternalId == input.ExternalId ||
                    (ExternalId != null && ExternalId.Equals(input.ExternalId))
                ) &&
                (
                    Username == input.Username ||
                    (Username != null && Username.Equals(input.Username))
                ) &&
                (
                    Status == input.Status ||
                    (Status != null && Status.Equals(input.Status))
                ) &&
                (
                    Substatus == input.Substatus ||
                    (Substatus != null && Substatus.Equals(input.Substatus))
                ) &&
                (
                    FirstName == input.FirstName ||
                    (FirstName != null && FirstName.Equals(input.FirstName))
                ) &&
                (
                    LastName == input.LastName ||
                    (LastName != null && LastName.Equals(input.LastName))
                ) &&
                (
                    Email == input.Email ||
                    (Email != null && Email.Equals(input.Email))
                ) &&
                (
                    BadgeNumber == input.BadgeNumber ||
                    (BadgeNumber != null && BadgeNumber.Equals(input.BadgeNumber))
                ) &&
                (
                    PhoneNumber == input.PhoneNumber ||
                    (PhoneNumber != null && PhoneNumber.Equals(input.PhoneNumber))
                ) &&
                (
                    Language == input.Language ||
                    (Language != null && Language.Equals(input.Language))
                ) &&
                (
                    CreatedOn == input.CreatedOn ||
                    CreatedOn.Equals(input.CreatedOn)
                ) &&
                (
                    UpdatedOn == input.UpdatedOn ||
                    UpdatedOn.Equals(input.UpdatedOn)
                ) &&
                (
                    LastLoginOn == input.LastLoginOn ||
                    LastLoginOn.Equals(input.LastLoginOn)
                ) &&
                (
                    LastInvitedOn == input.LastInvitedOn ||
                    LastInvitedOn.Equals(input.LastInvitedOn)
                ) &&
                (
                    LastActivatedOn == input.LastActivatedOn ||
                    LastActivatedOn.Equals(input.LastActivatedOn)
                ) &&
                (
                    LastDeactivatedOn == input.LastDeactivatedOn ||
                    (LastDeactivatedOn != null && LastDeactivatedOn.Equals(input.LastDeactivatedOn))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Every member compared in Equals is added, so equal objects give equal hashes. Null
            // strings and a null LastDeactivatedOn are accepted by HashCode.Add. All properties
            // are settable, so changing one after the object is placed in a hash-based set or
            // dictionary key changes its hash and it can no longer be found there.
            HashCode hashCode = default(HashCode);
            hashCode.Add(PartnerId);
            hashCode.Add(ExternalId);
            hashCode.Add(Username);
            hashCode.Add(Status);
            hashCode.Add(Substatus);
            hashCode.Add(FirstName);
            hashCode.Add(LastName);
            hashCode.Add(Email);
            hashCode.Add(BadgeNumber);
            hashCode.Add(PhoneNumber);
            hashCode.Add(Language);
            hashCode.Add(CreatedOn);
            hashCode.Add(UpdatedOn);
            hashCode.Add(LastLoginOn);
            hashCode.Add(LastInvitedOn);
            hashCode.Add(LastActivatedOn);
            hashCode.Add(LastDeactivatedOn);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked, so validation of any instance always succeeds. This includes
            // one with every field null or every timestamp at default.
            yield break;
        }
    }
}
