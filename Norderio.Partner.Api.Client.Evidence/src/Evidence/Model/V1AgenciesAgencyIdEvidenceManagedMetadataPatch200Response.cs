using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// response object
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence_managed_metadata_patch_200_response")]
    public class V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response : IEquatable<V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response" /> class.
        /// </summary>
        /// <param name="data">data.</param>
        public V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response(V1AgenciesAgencyIdEvidenceManagedMetadataPatch200ResponseData data = default(V1AgenciesAgencyIdEvidenceManagedMetadataPatch200ResponseData))
        {
            // Data may be null. With EmitDefaultValue=false, a null Data is left out of the JSON
            // entirely.
            Data = data;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public V1AgenciesAgencyIdEvidenceManagedMetadataPatch200ResponseData Data { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response {\n");
            // This relies on Data's own ToString. A null Data appends nothing after the label.
            sb.Append("  Data: ").Append(Data).Append("\n");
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
            return this.Equals(input as V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response);
        }

        /// <summary>
        /// Returns true if V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response instances are equal
        /// </summary>
        /// <param name="input">Instance of V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V1AgenciesAgencyIdEvidenceManagedMetadataPatch200Response input)
        {
            if (input == null)
                return false;

            // The == test returns true when both are null or both point to the same instance.
            // Otherwise the result depends on Data's own Equals, and a null Data on this side is
            // never equal to a non-null one.
            return
                (
                    this.Data == input.Data
                ) ||
                (this.Data != null &&
                 this.Data.Equals(input.Data))
            ;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // System.HashCode accepts a null Data, so an empty response still hashes without
                // throwing. Equal Data values give equal hashes only if Data's GetHashCode agrees
                // with its Equals.
                var hashCode = new System.HashCode();

                hashCode.Add(Data);
                return hashCode.ToHashCode();
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // This model declares no constraints, so validation yields nothing.
            yield break;
        }
    }
}
