using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using FileParameter = Norderio.Partner.Api.Client.Shared.FileParameter;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// ListEvidence200ResponseDataInnerRelationships
/// </summary>
[DataContract(Name = "ListEvidence_200_response_data_inner_relationships")]
public class ListEvidence200ResponseDataInnerRelationships : IEquatable<ListEvidence200ResponseDataInnerRelationships>, IValidatableObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerRelationships" /> class.
    /// </summary>
    [JsonConstructorAttribute]
    protected ListEvidence200ResponseDataInnerRelationships()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerRelationships" /> class.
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
    public ListEvidence200ResponseDataInnerRelationships(ListEvidence200ResponseDataInnerRelationshipsOwner owner = default(ListEvidence200ResponseDataInnerRelationshipsOwner), ListEvidence200ResponseDataInnerRelationshipsOwner uploadedBy = default(ListEvidence200ResponseDataInnerRelationshipsOwner), ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner secondaryOwner = default(ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner), ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner secondaryUploadedBy = default(ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner), ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner deletedBy = default(ListEvidence200ResponseDataInnerRelationshipsSecondaryOwner), ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup evidenceGroup = default(ListEvidence200ResponseDataInnerRelationshipsEvidenceGroup), ListEvidence200ResponseDataInnerRelationshipsThumbnails thumbnails = default(ListEvidence200ResponseDataInnerRelationshipsThumbnails), ListEvidence200ResponseDataInnerRelationshipsFiles files = default(ListEvidence200ResponseDataInnerRelationshipsFiles), ListEvidence200ResponseDataInnerRelationshipsCases cases = default(ListEvidence200ResponseDataInnerRelationshipsCases))
    {
        // Every link is optional; any left null stays null, and only the emit settings below
        // decide whether it appears in JSON.
        Owner = owner;
        UploadedBy = uploadedBy;
        SecondaryOwner = secondaryOwner;
        SecondaryUploadedBy = secondaryUploadedBy;
        DeletedBy = deletedBy;
        EvidenceGroup = evidenceGroup;
        Thumbnails = thumbnails;
        Files = files;
        Cases = cases;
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
    public ListEvidence200ResponseDataInnerRelationshipsFiles Files { get; set; }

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
        StringBuilder sb = new StringBuilder();
        sb.Append("class ListEvidence200ResponseDataInnerRelationships {\n");
        // Each link is written through its own ToString, and a null link prints as an empty value
        // after the label.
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
        // Serializing this walks every non-null link, so the output size grows with the linked
        // thumbnails, files and cases.
        return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="input">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object input)
    {
        // A null argument or an object of another type yields null from the cast, so this returns
        // false rather than throwing.
        return this.Equals(input as ListEvidence200ResponseDataInnerRelationships);
    }

    /// <summary>
    /// Returns true if ListEvidence200ResponseDataInnerRelationships instances are equal
    /// </summary>
    /// <param name="input">Instance of ListEvidence200ResponseDataInnerRelationships to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ListEvidence200ResponseDataInnerRelationships input)
    {
        if (input == null)
            return false;
        // Each link must match for the whole to match; a link pair counts as equal when both are
        // null, the same instance, or equal by that link type's own Equals, so deep equality
        // depends on those types.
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
        HashCode hashCode = new HashCode();
        // The fields are added in the same order Equals compares them; keep both lists in step
        // when a link is added or removed, or equal instances could hash differently.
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
        // No cross-field rules are checked, so validation of this type always succeeds with no
        // results.
        yield break;
    }
}
