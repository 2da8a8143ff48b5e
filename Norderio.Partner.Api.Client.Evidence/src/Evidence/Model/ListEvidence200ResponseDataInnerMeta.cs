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
/// ListEvidence200ResponseDataInnerMeta
/// </summary>
[DataContract(Name = "ListEvidence_200_response_data_inner_meta")]
public class ListEvidence200ResponseDataInnerMeta : IEquatable<ListEvidence200ResponseDataInnerMeta>, IValidatableObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerMeta" /> class.
    /// </summary>
    [JsonConstructorAttribute]
    protected ListEvidence200ResponseDataInnerMeta()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerMeta" /> class.
    /// </summary>
    /// <param name="viewScope">viewScope.</param>
    public ListEvidence200ResponseDataInnerMeta(string viewScope = default(string))
    {
        // A null or omitted scope is kept as null and then left out of serialized output because
        // EmitDefaultValue is false.
        ViewScope = viewScope;
    }

    /// <summary>
    /// Gets or Sets ViewScope
    /// </summary>
    [DataMember(Name = "viewScope", EmitDefaultValue = false)]
    public string ViewScope { get; set; }

    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("class ListEvidence200ResponseDataInnerMeta {\n");
        sb.Append("  ViewScope: ").Append(ViewScope).Append("\n");
        sb.Append("}\n");
        return sb.ToString();
    }

    /// <summary>
    /// Returns the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
    public virtual string ToJson()
    {
        return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="input">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object input)
    {
        return this.Equals(input as ListEvidence200ResponseDataInnerMeta);
    }

    /// <summary>
    /// Returns true if ListEvidence200ResponseDataInnerMeta instances are equal
    /// </summary>
    /// <param name="input">Instance of ListEvidence200ResponseDataInnerMeta to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ListEvidence200ResponseDataInnerMeta input)
    {
        if (input == null)
            return false;
        // String equality here is ordinal and case-sensitive, so scopes differing only in letter
        // case are treated as different.
        return 
            (
                this.ViewScope == input.ViewScope ||
                (this.ViewScope != null &&
                this.ViewScope.Equals(input.ViewScope))
            );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        HashCode hashCode = new HashCode();
        // A null scope hashes to a fixed value, consistent with two null scopes comparing equal.
        hashCode.Add(this.ViewScope);
        return hashCode.ToHashCode();
    }

    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    /// <param name="validationContext">Validation context</param>
    /// <returns>Validation Result</returns>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        // Validation of this type always succeeds with no results.
        yield break;
    }
}
