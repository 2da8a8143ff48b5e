using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// V2AgenciesAgencyIdCasesPost201ResponseDataAttributes
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__cases_post_201_response_data_attributes")]
    public class V2AgenciesAgencyIdCasesPost201ResponseDataAttributes : IEquatable<V2AgenciesAgencyIdCasesPost201ResponseDataAttributes>, IValidatableObject
    {
        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [DataMember(Name = "status", EmitDefaultValue = false)]
        [JsonProperty("status")]
        private string _Status;

        /// <summary>
        /// Gets or Sets RetentionType
        /// </summary>
        [DataMember(Name = "retentionType", EmitDefaultValue = false)]
        [JsonProperty("retentionType")]
        private string _RetentionType;

        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [JsonIgnore]
        public CaseStatus? Status
        {
            get
            {
                // The raw string from the wire is parsed case-insensitively, so "active" and
                // "ACTIVE" map to the same member. A missing, null or unrecognised value yields
                // null instead of throwing, so an unknown status sent by the service never fails
                // deserialization. It only reads as null here, and the raw text is kept in
                // _Status.
                if (System.Enum.TryParse(_Status, true, out CaseStatus tmp))
                    return tmp;
                return null;
            }

            set
            {
                // Assigning null stores null, so the getter returns null again and serialization
                // omits the value, since EmitDefaultValue=false skips null.
                _Status = value?.ToString();
            }
        }

        /// <summary>
        /// Gets or Sets RetentionType
        /// </summary>
        [JsonIgnore]
        public RetentionType? RetentionType
        {
            get
            {
                // Same rule as Status: matching ignores case, and missing or unknown text reads as
                // null while the raw value stays in _RetentionType.
                if (System.Enum.TryParse(_RetentionType, true, out RetentionType tmp))
                    return tmp;
                return null;
            }

            set
            {
                // A null value is stored as null. It reads back as null and is left out of the
                // serialized output.
                _RetentionType = value?.ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesPost201ResponseDataAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesPost201ResponseDataAttributes() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesPost201ResponseDataAttributes" /> class.
        /// </summary>
        /// <param name="title">The case name (required).</param>
        /// <param name="description">The description of the case.</param>
        /// <param name="categories">A list of categories that were applied to the case..</param>
        /// <param name="tags">A list of tags that have been added to the case..</param>
        /// <param name="createdOn">The date and time that the case was created (required).</param>
        /// <param name="lastModified">The date and time that the case was last modified (required).</param>
        /// <param name="lastModifiedByTid">lastModifiedByTid (required).</param>
        /// <param name="caseSharedTo">The list of Norderio customers which the case is being shared with.</param>
        /// <param name="caseSharedFrom">The list of Norderio customers that are the sources of data being imported into the case..</param>
        /// <param name="lastSharedToDate">The date and time data was last shared to an Norderio customer via the share recordings endpoint..</param>
        /// <param name="owner">owner (required).</param>
        /// <param name="restrictionLevel">The security level that protects a case so only the creator and authorized users can access media and other shared information..</param>
        /// <param name="status">Status.</param>
        /// <param name="retentionType">retentionType.</param>
        /// <param name="deletionDate">The deletion date for the case..</param>
        public V2AgenciesAgencyIdCasesPost201ResponseDataAttributes(string title = default(string), string description = default(string), List<string> categories = default(List<string>), List<string> tags = default(List<string>), DateTime createdOn = default(DateTime), DateTime lastModified = default(DateTime), LastModifiedByTid lastModifiedByTid = default(LastModifiedByTid), List<string> caseSharedTo = default(List<string>), List<string> caseSharedFrom = default(List<string>), DateTime? lastSharedToDate = default, UserRelationship owner = default(UserRelationship), int restrictionLevel = default(int), CaseStatus? status = default(CaseStatus?), RetentionType? retentionType = default(RetentionType?), DateTime? deletionDate = default)
        {
            // Every property is assigned as given, with no null checks or defaults, even for the
            // parameters documented as required. Leaving out title, createdOn, lastModified,
            // lastModifiedByTid or owner gives null or DateTime.MinValue, and nothing rejects it.
            // The assignment order has no effect, since each setter touches only its own storage.
            Title = title;
            Owner = owner;
            // This goes through the enum setter, so an omitted retentionType ends up as null in
            // _RetentionType.
            RetentionType = retentionType;
            CreatedOn = createdOn;
            this.LastModifiedByTid = lastModifiedByTid;
            DeletionDate = deletionDate;
            Categories = categories;
            CaseSharedTo = caseSharedTo;
            LastModified = lastModified;
            Tags = tags;
            LastSharedToDate = lastSharedToDate;
            // As with RetentionType, an omitted status is stored as null through the setter.
            Status = status;
            // The default of 0 cannot be told apart from an explicit 0. Under DataContract
            // serialization EmitDefaultValue=false omits 0.
            RestrictionLevel = restrictionLevel;
            Description = description;
            CaseSharedFrom = caseSharedFrom;
        }

        /// <summary>
        /// The case name
        /// </summary>
        /// <value>The case name</value>
        [DataMember(Name = "title", EmitDefaultValue = false)]
        public string Title { get; set; }

        /// <summary>
        /// The description of the case
        /// </summary>
        /// <value>The description of the case</value>
        [DataMember(Name = "description", EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// A list of categories that were applied to the case.
        /// </summary>
        /// <value>A list of categories that were applied to the case.</value>
        [DataMember(Name = "categories", EmitDefaultValue = true)]
        public List<string> Categories { get; set; }

        /// <summary>
        /// A list of tags that have been added to the case.
        /// </summary>
        /// <value>A list of tags that have been added to the case.</value>
        [DataMember(Name = "tags", EmitDefaultValue = false)]
        public List<string> Tags { get; set; }

        /// <summary>
        /// The date and time that the case was created
        /// </summary>
        /// <value>The date and time that the case was created</value>
        [DataMember(Name = "createdOn", EmitDefaultValue = false)]
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// The date and time that the case was last modified
        /// </summary>
        /// <value>The date and time that the case was last modified</value>
        [DataMember(Name = "lastModified", EmitDefaultValue = false)]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or Sets LastModifiedByTid
        /// </summary>
        [DataMember(Name = "lastModifiedByTid", EmitDefaultValue = false)]
        public LastModifiedByTid LastModifiedByTid { get; set; }

        /// <summary>
        /// The list of Norderio customers which the case is being shared with
        /// </summary>
        /// <value>The list of Norderio customers which the case is being shared with</value>
        [DataMember(Name = "caseSharedTo", EmitDefaultValue = true)]
        public List<string> CaseSharedTo { get; set; }

        /// <summary>
        /// The list of Norderio customers that are the sources of data being imported into the case.
        /// </summary>
        /// <value>The list of Norderio customers that are the sources of data being imported into the case.</value>
        [DataMember(Name = "caseSharedFrom", EmitDefaultValue = true)]
        public List<string> CaseSharedFrom { get; set; }

        /// <summary>
        /// The date and time data was last shared to an Norderio customer via the share recordings endpoint.
        /// </summary>
        /// <value>The date and time data was last shared to an Norderio customer via the share recordings endpoint.</value>
        [DataMember(Name = "lastSharedToDate", EmitDefaultValue = true)]
        public DateTime? LastSharedToDate { get; set; }

        /// <summary>
        /// Gets or Sets Owner
        /// </summary>
        [DataMember(Name = "owner", EmitDefaultValue = false)]
        public UserRelationship Owner { get; set; }

        /// <summary>
        /// The security level that protects a case so only the creator and authorized users can access media and other shared information.
        /// </summary>
        /// <value>The security level that protects a case so only the creator and authorized users can access media and other shared information.</value>
        [DataMember(Name = "restrictionLevel", EmitDefaultValue = false)]
        public int RestrictionLevel { get; set; }

        /// <summary>
        /// The deletion date for the case.
        /// </summary>
        /// <value>The deletion date for the case.</value>
        [DataMember(Name = "deletionDate", EmitDefaultValue = true)]
        public DateTime? DeletionDate { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V2AgenciesAgencyIdCasesPost201ResponseDataAttributes {\n");
            sb.Append("  Title: ").Append(Title).Append("\n");
            sb.Append("  Description: ").Append(Description).Append("\n");
            // Collections are appended through their own ToString, which prints the type name, not
            // the elements. For example, a list holding "a" and "b" shows as
            // System.Collections.Generic.List`1[System.String].
            sb.Append("  Categories: ").Append(Categories).Append("\n");
            sb.Append("  Tags: ").Append(Tags).Append("\n");
            // DateTime values are formatted with the current culture, so this text varies by
            // machine and is only for display, not for parsing.
            sb.Append("  CreatedOn: ").Append(CreatedOn).Append("\n");
            sb.Append("  LastModified: ").Append(LastModified).Append("\n");
            sb.Append("  LastModifiedByTid: ").Append(LastModifiedByTid).Append("\n");
            sb.Append("  CaseSharedTo: ").Append(CaseSharedTo).Append("\n");
            sb.Append("  CaseSharedFrom: ").Append(CaseSharedFrom).Append("\n");
            sb.Append("  LastSharedToDate: ").Append(LastSharedToDate).Append("\n");
            sb.Append("  Owner: ").Append(Owner).Append("\n");
            sb.Append("  RestrictionLevel: ").Append(RestrictionLevel).Append("\n");
            // Status and RetentionType print the parsed enum, so an unrecognised raw value shows
            // as an empty field.
            sb.Append("  Status: ").Append(Status).Append("\n");
            sb.Append("  RetentionType: ").Append(RetentionType).Append("\n");
            sb.Append("  DeletionDate: ").Append(DeletionDate).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // This goes through Newtonsoft, which serializes the private _Status and
            // _RetentionType through their JsonProperty names. Status and RetentionType themselves
            // are JsonIgnore'd, so each value appears once, as its raw string.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not this type, including null, becomes null here and compares as
            // unequal.
            return this.Equals(input as V2AgenciesAgencyIdCasesPost201ResponseDataAttributes);
        }

        /// <summary>
        /// Returns true if V2AgenciesAgencyIdCasesPost201ResponseDataAttributes instances are equal
        /// </summary>
        /// <param name="input">Instance of V2AgenciesAgencyIdCasesPost201ResponseDataAttributes to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V2AgenciesAgencyIdCasesPost201ResponseDataAttributes input)
        {
            // A null argument is never equal, even though two null references are equal under ==.
            if (input == null)
                return false;

            // Strings and references match when both are null or Equals holds. Lists match when
            // both are null or they hold the same elements in the same order. Two empty lists are
            // equal, but an empty list and a null list are not. Status and RetentionType are
            // compared after parsing, so raw values that differ only in case count as equal, and
            // so do two unrecognised raw values, since both read as null. Nested LastModifiedByTid
            // and Owner use their own Equals. GetHashCode is not overridden here, so equal
            // instances can still hash differently in dictionaries and sets.
            return
                (
                    Title == input.Title ||
                    (this.Title != null &&
                    this.Title.Equals(input.Title))
                ) &&
                (
                    Description == input.Description ||
                    (this.Description != null &&
                    this.Description.Equals(input.Description))
                ) &&
                (
                    Categories == input.Categories ||
                    this.Categories != null &&
                    input.Categories != null &&
                    this.Categories.SequenceEqual(input.Categories)
                ) &&
                (
                    Tags == input.Tags ||
                    this.Tags != null &&
                    input.Tags != null &&
                    this.Tags.SequenceEqual(input.Tags)
                ) &&
                (
                    CreatedOn == input.CreatedOn ||
                    (this.CreatedOn != null &&
                    this.CreatedOn.Equals(input.CreatedOn))
                ) &&
                (
                    LastModified == input.LastModified ||
                    (this.LastModified != null &&
                    this.LastModified.Equals(input.LastModified))
                ) &&
                (
                    LastModifiedByTid == input.LastModifiedByTid ||
                    (this.LastModifiedByTid != null &&
                    this.LastModifiedByTid.Equals(input.LastModifiedByTid))
                ) &&
                (
                    CaseSharedTo == input.CaseSharedTo ||
                    this.CaseSharedTo != null &&
                    input.CaseSharedTo != null &&
                    this.CaseSharedTo.SequenceEqual(input.CaseSharedTo)
                ) &&
                (
                    CaseSharedFrom == input.CaseSharedFrom ||
                    this.CaseSharedFrom != null &&
                    input.CaseSharedFrom != null &&
                    this.CaseSharedFrom.SequenceEqual(input.CaseSharedFrom)
                ) &&
                (
                    LastSharedToDate == input.LastSharedToDate ||
                    (this.LastSharedToDate != null &&
                    this.LastSharedToDate.Equals(input.LastSharedToDate))
                ) &&
                (
                    Owner == input.Owner ||
                    (this.Owner != null &&
                    this.Owner.Equals(input.Owner))
                ) &&
                (
                    RestrictionLevel == input.RestrictionLevel ||
                    (this.RestrictionLevel != null &&
                    this.RestrictionLevel.Equals(input.RestrictionLevel))
                ) &&
                (
                    Status == input.Status ||
                    (this.Status != null &&
                    this.Status.Equals(input.Status))
                ) &&
                (
                    RetentionType == input.RetentionType ||
                    (this.RetentionType != null &&
                    this.RetentionType.Equals(input.RetentionType))
                ) &&
                (
                    DeletionDate == input.DeletionDate ||
                    (this.DeletionDate != null &&
                    this.DeletionDate.Equals(input.DeletionDate))
                );
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked, so every instance is reported valid, including one with no
            // title or owner.
            yield break;
        }
    }

}
