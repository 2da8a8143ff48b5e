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
/// ListEvidence200ResponseDataInnerAttributesMetadataInner
/// </summary>
[DataContract(Name = "ListEvidence_200_response_data_inner_attributes_metadata_inner")]
public class ListEvidence200ResponseDataInnerAttributesMetadataInner : IEquatable<ListEvidence200ResponseDataInnerAttributesMetadataInner>, IValidatableObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerAttributesMetadataInner" /> class.
    /// </summary>
    [JsonConstructorAttribute]
    protected ListEvidence200ResponseDataInnerAttributesMetadataInner()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerAttributesMetadataInner" /> class.
    /// </summary>
    /// <param name="additionalproperties">The ID of the unit associated with metadata.</param>
    public ListEvidence200ResponseDataInnerAttributesMetadataInner(Object additionalproperties = default(Object))
    {
        // The value is stored as given, including null; with EmitDefaultValue false a null value
        // is left out of the serialized output rather than written as null.
        Additionalproperties = additionalproperties;
    }

    /// <summary>
    /// The ID of the unit associated with metadata
    /// </summary>
    /// <value>The ID of the unit associated with metadata</value>
    [DataMember(Name = "additionalproperties", EmitDefaultValue = false)]
    public Object Additionalproperties { get; set; }

    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("class ListEvidence200ResponseDataInnerAttributesMetadataInner {\n");
        sb.Append("  Additionalproperties: ").Append(Additionalproperties).Append("\n");
        sb.Append("}\n");
        return sb.ToString();
    }

    /// <summary>
    /// Returns the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
    public virtual string ToJson()
    {
        // Serializes this whole instance with indentation, so the result is meant for reading and
        // logging rather than compact transport.
        return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="input">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object input)
    {
        return this.Equals(input as ListEvidence200ResponseDataInnerAttributesMetadataInner);
    }

    /// <summary>
    /// Returns true if ListEvidence200ResponseDataInnerAttributesMetadataInner instances are equal
    /// </summary>
    /// <param name="input">Instance of ListEvidence200ResponseDataInnerAttributesMetadataInner to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ListEvidence200ResponseDataInnerAttributesMetadataInner input)
    {
        if (input == null)
            return false;
        // Reference equality covers both-null and same-instance; otherwise equality falls to the
        // runtime type of the stored object, so two separately deserialized values compare equal
        // only if that type overrides Equals.
        return 
            (
                this.Additionalproperties == input.Additionalproperties ||
                (this.Additionalproperties != null &&
                this.Additionalproperties.Equals(input.Additionalproperties))
            );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        HashCode hashCode = new HashCode();
        // HashCode.Add accepts null, so an instance with no value still hashes without throwing;
        // the hash follows the stored object's own GetHashCode, matching the Equals rule above.
        hashCode.Add(this.Additionalproperties);
        return hashCode.ToHashCode();
    }

    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    /// <param name="validationContext">Validation context</param>
    /// <returns>Validation Result</returns>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        // No rules are checked here, so validation of this type always succeeds with no results.
        yield break;
    }
}
