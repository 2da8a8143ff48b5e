/*
 * Holds the relationships section of a single evidence response: nine references to related
 * objects covering owners, uploaders, the deleting user, the group, thumbnails, files and cases.
 * Each reference is mapped to a JSON name through DataMember attributes. Instances are built
 * either through the public constructor or by Newtonsoft, which uses the protected parameterless
 * constructor and then fills the properties by name. ToString and ToJson render the object as text
 * or indented JSON. Equals and GetHashCode compare it property by property and pass the work to
 * each nested type, while validation reports nothing.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// Evidence relationships
    /// </summary>
    [DataContract(Name = "GetEvidence_200_response_data_relationships")]
    public class GetEvidence200ResponseDataRelationships : IEquatable<GetEvidence200ResponseDataRelationships>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataRelationships" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetEvidence200ResponseDataRelationships() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataRelationships" /> class.
        /// </summary>
        /// <param name="owner">owner.</param>
        /// <param name="uploadedBy">uploadedBy.</param>
        /// <param name="secondaryOwner">secondaryOwner.</param>
        /// <param name="secondaryUploadedBy">secondaryUploadedBy.</param>
        /// <param name="deletedBy">deletedBy.</param>
        /// <param name="evidenceGroup">evidenceGroup.</param>
        /// <param name="thumbnails">thumbnails.</param>
        /// <param name="files">files.</param>
        /// <param name="cases">cases.</param>
        public GetEvidence200ResponseDataRelationships(ListEvidence200ResponseDataInnerRelationshipsOwner owner = default(ListEvidence200ResponseDataInnerRelationshipsOwner), ListEvidence200ResponseDataInnerRelationshipsOwner uploadedBy = default(ListEvidence200ResponseDataInnerRelationshipsOwner), ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner secondaryOwner = default(ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner), ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner secondaryUploadedBy = default(ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner), ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner deletedBy = default(ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner), ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup evidenceGroup = default(ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup), ListEvidence200ResponseDataInnerRelationshipsThumbnails thumbnails = default(ListEvidence200ResponseDataInnerRelationshipsThumbnails), GetEvidence200ResponseDataRelationshipsFiles files = default(GetEvidence200ResponseDataRelationshipsFiles), ListEvidence200ResponseDataInnerRelationshipsCases cases = default(ListEvidence200ResponseDataInnerRelationshipsCases))
        {
            // Each argument is stored as given, with no null check or copy, so the object shares
            // the nested instances with the caller, and any omitted argument leaves its property
            // null.
            this.Owner = owner;
            // SecondaryOwner, SecondaryUploadedBy and DeletedBy share one type, and Owner and
            // UploadedBy share another, so the same value can be placed in any slot of its type.
            this.SecondaryOwner = secondaryOwner;
            this.SecondaryUploadedBy = secondaryUploadedBy;
            this.DeletedBy = deletedBy;
            this.EvidenceGroup = evidenceGroup;
            this.Thumbnails = thumbnails;
            this.Files = files;
            this.Cases = cases;
            // UploadedBy is assigned last, out of parameter order, but these are plain
            // auto-properties, so the order of the assignments has no effect on the result.
            this.UploadedBy = uploadedBy;
        }

        /// <summary>
        /// Gets or Sets Owner
        /// </summary>
        [DataMember(Name = "owner", EmitDefaultValue = false)]
        public ListEvidence200ResponseDataInnerRelationshipsOwner Owner { get; set; }

        /// <summary>
        /// Gets or Sets UploadedBy
        /// </summary>
        [DataMember(Name = "uploadedBy", EmitDefaultValue = false)]
        public ListEvidence200ResponseDataInnerRelationshipsOwner UploadedBy { get; set; }

        /// <summary>
        /// Gets or Sets SecondaryOwner
        /// </summary>
        [DataMember(Name = "secondaryOwner", EmitDefaultValue = true)]
        public ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner SecondaryOwner { get; set; }

        /// <summary>
        /// Gets or Sets SecondaryUploadedBy
        /// </summary>
        [DataMember(Name = "secondaryUploadedBy", EmitDefaultValue = true)]
        public ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner SecondaryUploadedBy { get; set; }

        /// <summary>
        /// Gets or Sets DeletedBy
        /// </summary>
        [DataMember(Name = "deletedBy", EmitDefaultValue = true)]
        public ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner DeletedBy { get; set; }

        /// <summary>
        /// Gets or Sets EvidenceGroup
        /// </summary>
        [DataMember(Name = "evidenceGroup", EmitDefaultValue = true)]
        public ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup EvidenceGroup { get; set; }

        /// <summary>
        /// Gets or Sets Thumbnails
        /// </summary>
        [DataMember(Name = "thumbnails", EmitDefaultValue = false)]
        public ListEvidence200ResponseDataInnerRelationshipsThumbnails Thumbnails { get; set; }

        /// <summary>
        /// Gets or Sets Files
        /// </summary>
        [DataMember(Name = "files", EmitDefaultValue = false)]
        public GetEvidence200ResponseDataRelationshipsFiles Files { get; set; }

        /// <summary>
        /// Gets or Sets Cases
        /// </summary>
        [DataMember(Name = "cases", EmitDefaultValue = false)]
        public ListEvidence200ResponseDataInnerRelationshipsCases Cases { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a debugging text with one line per property, in declaration order, wrapped in
            // a class header and a closing brace.
            StringBuilder sb = new StringBuilder();
            sb.Append("class GetEvidence200ResponseDataRelationships {\n");
            // Append(object) calls the nested object's own ToString and embeds that text as it is.
            // A null property appends nothing, which leaves a line such as "  Owner: " followed
            // only by the newline.
            sb.Append("  Owner: ").Append(Owner).Append("\n");
            sb.Append("  UploadedBy: ").Append(UploadedBy).Append("\n");
            sb.Append("  SecondaryOwner: ").Append(SecondaryOwner).Append("\n");
            sb.Append("  SecondaryUploadedBy: ").Append(SecondaryUploadedBy).Append("\n");
            sb.Append("  DeletedBy: ").Append(DeletedBy).Append("\n");
            sb.Append("  EvidenceGroup: ").Append(EvidenceGroup).Append("\n");
            sb.Append("  Thumbnails: ").Append(Thumbnails).Append("\n");
            sb.Append("  Files: ").Append(Files).Append("\n");
            sb.Append("  Cases: ").Append(Cases).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft honours the DataMember names and EmitDefaultValue flags. A null Owner,
            // UploadedBy, Thumbnails, Files or Cases is left out of the output, while a null
            // SecondaryOwner, SecondaryUploadedBy, DeletedBy or EvidenceGroup is written as an
            // explicit null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for a null argument or any other type, and the typed
            // overload turns that null into false.
            return this.Equals(input as GetEvidence200ResponseDataRelationships);
        }

        /// <summary>
        /// Returns true if GetEvidence200ResponseDataRelationships instances are equal
        /// </summary>
        /// <param name="input">Instance of GetEvidence200ResponseDataRelationships to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetEvidence200ResponseDataRelationships input)
        {
            // A null argument is never equal, even to an instance whose properties are all null.
            if (input == null)
                return false;

            // The nine checks are joined with &&, so the first mismatch ends the comparison. A
            // check passes when both references point to the same object or both are null, or when
            // this side is non-null and its Equals accepts the other value. For example,
            // this.Owner null with input.Owner set fails the first check, while both null passes
            // it.
            return 
                (
                    this.Owner == input.Owner ||
                    (this.Owner != null &&
                    this.Owner.Equals(input.Owner))
                ) && 
                (
                    this.UploadedBy == input.UploadedBy ||
                    (this.UploadedBy != null &&
                    this.UploadedBy.Equals(input.UploadedBy))
                ) && 
                (
                    this.SecondaryOwner == input.SecondaryOwner ||
                    (this.SecondaryOwner != null &&
                    this.SecondaryOwner.Equals(input.SecondaryOwner))
                ) && 
                (
                    this.SecondaryUploadedBy == input.SecondaryUploadedBy ||
                    (this.SecondaryUploadedBy != null &&
                    this.SecondaryUploadedBy.Equals(input.SecondaryUploadedBy))
                ) && 
                (
                    this.DeletedBy == input.DeletedBy ||
                    (this.DeletedBy != null &&
                    this.DeletedBy.Equals(input.DeletedBy))
                ) && 
                (
                    this.EvidenceGroup == input.EvidenceGroup ||
                    (this.EvidenceGroup != null &&
                    this.EvidenceGroup.Equals(input.EvidenceGroup))
                ) && 
                (
                    this.Thumbnails == input.Thumbnails ||
                    (this.Thumbnails != null &&
                    this.Thumbnails.Equals(input.Thumbnails))
                ) && 
                (
                    this.Files == input.Files ||
                    (this.Files != null &&
                    this.Files.Equals(input.Files))
                ) && 
                (
                    this.Cases == input.Cases ||
                    (this.Cases != null &&
                    this.Cases.Equals(input.Cases))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // System.HashCode combines values in the order they are added, so the sequence here is
            // part of the result. It covers the same nine properties as Equals, and the two must
            // stay in step when a property is added or removed so that equal objects hash alike.
            HashCode hashCode = new HashCode();
            // Add hashes each value through its type's default equality comparer, so a null
            // property adds a fixed value and a non-null one adds its own GetHashCode.
            hashCode.Add(this.Owner);
            hashCode.Add(this.UploadedBy);
            hashCode.Add(this.SecondaryOwner);
            hashCode.Add(this.SecondaryUploadedBy);
            hashCode.Add(this.DeletedBy);
            hashCode.Add(this.EvidenceGroup);
            hashCode.Add(this.Thumbnails);
            hashCode.Add(this.Files);
            hashCode.Add(this.Cases);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Yields no results, so validating this object never reports an error, and the nested
            // relationship objects are not validated through it.
            yield break;
        }
    }
}
