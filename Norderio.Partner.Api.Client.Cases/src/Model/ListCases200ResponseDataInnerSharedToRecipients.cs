/*
 * Holds two optional string lists, download links and subscribers, as a JSON data contract for
 * Newtonsoft.Json, with text, JSON, equality and hash views of the same data. Deserialization goes
 * through the protected parameterless constructor, while code builds instances with the public
 * one, whose arguments default to null. Equals and GetHashCode both work on list items in order,
 * so two instances that Equals calls equal always get the same hash.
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

[DataContract(Name = "ListCases_200_response_data_inner_sharedToRecipients")]
public class ListCases200ResponseDataInnerSharedToRecipients : IEquatable<ListCases200ResponseDataInnerSharedToRecipients>, IValidatableObject
{
    [JsonConstructorAttribute]
    protected ListCases200ResponseDataInnerSharedToRecipients() { }
    public ListCases200ResponseDataInnerSharedToRecipients(List<string> downloadLinks = default(List<string>), List<string> subscribers = default(List<string>))
    {
        DownloadLinks = downloadLinks;
        Subscribers = subscribers;
    }

    /// <summary>
    /// EmitDefaultValue = false keeps a null list out of the serialized JSON, and Subscribers works
    /// the same way.
    /// </summary>
    [DataMember(Name = "downloadLinks", EmitDefaultValue = false)]
    public List<string> DownloadLinks { get; set; }

    [DataMember(Name = "subscribers", EmitDefaultValue = false)]
    public List<string> Subscribers { get; set; }

    public override string ToString()
    {
        StringBuilder sb = new();
        sb.Append("class ListCases200ResponseDataInnerSharedToRecipients {\n");
        // Each list is written through its own ToString, which for List<string> gives the type
        // name, not the items.
        sb.Append("  DownloadLinks: ").Append(DownloadLinks).Append('\n');
        sb.Append("  Subscribers: ").Append(Subscribers).Append('\n');
        sb.Append("}\n");
        return sb.ToString();
    }

    public virtual string ToJson()
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
    }

    public override bool Equals(object input)
    {
        return Equals(input as ListCases200ResponseDataInnerSharedToRecipients);
    }

    public bool Equals(ListCases200ResponseDataInnerSharedToRecipients input)
    {
        if (input == null)
            return false;

        // A list matches when both references are equal, including both null, or when both are
        // non-null with equal items in the same order. Because of this, null and an empty list do
        // not match.
        return 
            (
                DownloadLinks == input.DownloadLinks ||
                DownloadLinks != null &&
                input.DownloadLinks != null &&
                DownloadLinks.SequenceEqual(input.DownloadLinks)
            ) && 
            (
                Subscribers == input.Subscribers ||
                Subscribers != null &&
                input.Subscribers != null &&
                Subscribers.SequenceEqual(input.Subscribers)
            );
    }

    /// <summary>
    /// The hash combines the items of each list in order, not the list objects. Null lists are skipped, so
    /// an instance with both lists null still hashes.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked // Overflow is fine, just wrap
        {
            // Items from both lists go into one HashCode with no marker between them.
            // DownloadLinks ["x"] with Subscribers null hashes the same as DownloadLinks null with
            // Subscribers ["x"], even though Equals returns false for them. Null and empty lists
            // also hash alike, and such collisions are allowed for a hash.
            HashCode hashCode = new();
            if (DownloadLinks != null)
                foreach (string item in DownloadLinks)
                    hashCode.Add(item);
            if (Subscribers != null)
                foreach (string item in Subscribers)
                    hashCode.Add(item);
            return hashCode.ToHashCode();
        }
    }

    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        // Validation has no rules, so it reports no errors.
        yield break;
    }
}
