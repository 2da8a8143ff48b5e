/*
 * Holds three optional string lists of case metadata as a JSON data contract for Newtonsoft.Json,
 * and offers text, JSON and value-equality views of the same data. Newtonsoft.Json builds
 * instances through the protected parameterless constructor and then fills the properties. Callers
 * use the public constructor, whose arguments all default to null. Each list is stored by
 * reference, so later changes to a caller's list show up in the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model;

[DataContract(Name = "ListCases_200_response_data_inner_attributes_extendedCaseMetadata")]
public class ListCases200ResponseDataInnerAttributesExtendedCaseMetadata : IEquatable<ListCases200ResponseDataInnerAttributesExtendedCaseMetadata>, IValidatableObject
{
    [JsonConstructorAttribute]
    protected ListCases200ResponseDataInnerAttributesExtendedCaseMetadata() { }
    public ListCases200ResponseDataInnerAttributesExtendedCaseMetadata(List<string> accused = default(List<string>), List<string> courtNumber = default(List<string>), List<string> internalNumber = default(List<string>))
    {
        Accused = accused;
        CourtNumber = courtNumber;
        InternalNumber = internalNumber;
    }

    /// <summary>
    /// EmitDefaultValue = false leaves a null list out of the serialized JSON instead of writing
    /// null, and the other two lists work the same way.
    /// </summary>
    [DataMember(Name = "accused", EmitDefaultValue = false)]
    public List<string> Accused { get; set; }

    [DataMember(Name = "courtNumber", EmitDefaultValue = false)]
    public List<string> CourtNumber { get; set; }

    [DataMember(Name = "internalNumber", EmitDefaultValue = false)]
    public List<string> InternalNumber { get; set; }

    public override string ToString()
    {
        StringBuilder sb = new();
        sb.Append("class ListCases200ResponseDataInnerAttributesExtendedCaseMetadata {\n");
        // Append(object) writes each list's own ToString result, which for List<string> is its
        // type name rather than its items.
        sb.Append("  Accused: ").Append(Accused).Append('\n');
        sb.Append("  CourtNumber: ").Append(CourtNumber).Append('\n');
        sb.Append("  InternalNumber: ").Append(InternalNumber).Append('\n');
        sb.Append("}\n");
        return sb.ToString();
    }

   
    public virtual string ToJson()
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
    }

    public override bool Equals(object input)
    {
        // A null input or one of another type becomes null through the as cast, and the typed
        // overload answers null with false.
        return Equals(input as ListCases200ResponseDataInnerAttributesExtendedCaseMetadata);
    }

    public bool Equals(ListCases200ResponseDataInnerAttributesExtendedCaseMetadata input)
    {
        if (input == null)
            return false;

        // Each list matches when both references are the same, including both null, or when both
        // are non-null with the same items in the same order. A null list never equals an empty
        // one, and ["a","b"] against ["b","a"] gives false.
        return 
            (
                Accused == input.Accused ||
                Accused != null &&
                input.Accused != null &&
                Accused.SequenceEqual(input.Accused)
            ) && 
            (
                CourtNumber == input.CourtNumber ||
                CourtNumber != null &&
                input.CourtNumber != null &&
                CourtNumber.SequenceEqual(input.CourtNumber)
            ) && 
            (
                InternalNumber == input.InternalNumber ||
                InternalNumber != null &&
                input.InternalNumber != null &&
                InternalNumber.SequenceEqual(input.InternalNumber)
            );
    }
   
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        // No rules are checked, so validation yields no errors for any instance.
        yield break;
    }
}
