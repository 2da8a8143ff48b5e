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
    /// Meta object
    /// </summary>
    [DataContract(Name = "GetEvidence_200_response_data_meta")]
    public class GetEvidence200ResponseDataMeta : IEquatable<GetEvidence200ResponseDataMeta>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataMeta" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetEvidence200ResponseDataMeta() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200ResponseDataMeta" /> class.
        /// </summary>
        /// <param name="viewScope">The view scope for permissions evaluation. This allows the caller to see evidence permissions as if they were a different user. The only accepted value is uploader..</param>
        /// <param name="showMetadata">Defines what evidence metadata keys to show in an evidence object&#39;s &#x60;metadata&#x60; attribute. Only the included metadata key-value pairs will be displayed.</param>
        public GetEvidence200ResponseDataMeta(string viewScope = default(string), List<string> showMetadata = default(List<string>))
        {
            // Both arguments may be null. Nothing here checks ViewScope against the single value
            // the service accepts, so a wrong value is only caught by the service.
            this.ViewScope = viewScope;
            // The caller's list is stored as given, so later changes to that list show up in this
            // object.
            this.ShowMetadata = showMetadata;
        }

        /// <summary>
        /// The view scope for permissions evaluation. This allows the caller to see evidence permissions as if they were a different user. The only accepted value is uploader.
        /// </summary>
        /// <value>The view scope for permissions evaluation. This allows the caller to see evidence permissions as if they were a different user. The only accepted value is uploader.</value>
        [DataMember(Name = "viewScope", EmitDefaultValue = false)]
        public string ViewScope { get; set; }

        /// <summary>
        /// Defines what evidence metadata keys to show in an evidence object&#39;s &#x60;metadata&#x60; attribute. Only the included metadata key-value pairs will be displayed.
        /// </summary>
        /// <value>Defines what evidence metadata keys to show in an evidence object&#39;s &#x60;metadata&#x60; attribute. Only the included metadata key-value pairs will be displayed.</value>
        [DataMember(Name = "showMetadata", EmitDefaultValue = false)]
        public List<string> ShowMetadata { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class GetEvidence200ResponseDataMeta {\n");
            // A null ViewScope appends nothing, so the line ends right after the label.
            sb.Append("  ViewScope: ").Append(ViewScope).Append("\n");
            // This prints the list's type name, not its keys, so the keys cannot be read from this
            // output.
            sb.Append("  ShowMetadata: ").Append(ShowMetadata).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Both members carry EmitDefaultValue = false, so a null value is left out of the JSON
            // rather than written as null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as GetEvidence200ResponseDataMeta);
        }

        /// <summary>
        /// Returns true if GetEvidence200ResponseDataMeta instances are equal
        /// </summary>
        /// <param name="input">Instance of GetEvidence200ResponseDataMeta to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetEvidence200ResponseDataMeta input)
        {
            if (input == null)
                return false;

            // Two null ShowMetadata lists are equal through the reference check. SequenceEqual is
            // order- and count-sensitive, so ["a","b"] and ["b","a"] differ, and so do ["a"] and
            // ["a","a"].
            return 
                (
                    this.ViewScope == input.ViewScope ||
                    (this.ViewScope != null &&
                    this.ViewScope.Equals(input.ViewScope))
                ) && 
                (
                    this.ShowMetadata == input.ShowMetadata ||
                    (this.ShowMetadata != null &&
                    input.ShowMetadata != null &&
                    this.ShowMetadata.SequenceEqual(input.ShowMetadata))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hashCode = new HashCode();
            // HashCode.Add accepts null, so an unset member needs no guard here.
            hashCode.Add(this.ViewScope);
            // The list's items are added in order, not the list object, matching Equals.
            foreach (var item in this.ShowMetadata ?? [])
                hashCode.Add(item);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No member has a range or format rule, so validation always passes.
            yield break;
        }
    }
}
