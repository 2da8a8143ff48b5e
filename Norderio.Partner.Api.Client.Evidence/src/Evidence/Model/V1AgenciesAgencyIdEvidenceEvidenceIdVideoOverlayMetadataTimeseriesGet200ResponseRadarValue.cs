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
    /// Represents the Radar value.
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__video_overlay_metadata_timeseries_get_200_response_radar_value")]
    public partial class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue : IEquatable<V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue>, IValidatableObject
    {
        /// <summary>
        /// Defines AntennaMode
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum AntennaModeEnum
        {
            /// <summary>
            /// Enum R for value: R
            /// </summary>
            [EnumMember(Value = "R")]
            R = 1,

            /// <summary>
            /// Enum F for value: F
            /// </summary>
            [EnumMember(Value = "F")]
            F = 2
        }

        /// <summary>
        /// Raw serialized value of AntennaMode
        /// </summary>
        [DataMember(Name = "antenna_mode", EmitDefaultValue = false)]
        [JsonProperty("antenna_mode")]
        private string _AntennaMode;

        /// <summary>
        /// Gets or Sets AntennaMode
        /// </summary>
        [JsonIgnore]
        public AntennaModeEnum? AntennaMode
        {
            get
            {
                AntennaModeEnum parsedValue;
                // Parsing ignores case, so "r" or "f" from the service still maps to R or F. A
                // string that names no member yields null rather than throwing. A numeric string
                // such as "2" is accepted by Enum.TryParse as well.
                var result = Enum.TryParse(_AntennaMode, true, out parsedValue);
                return result ? parsedValue : default(AntennaModeEnum?);
            }
            set
            {

                // The raw string is what gets serialized, because the property itself is
                // JsonIgnore. A null value stores a string that fails to parse, so reading back
                // gives null again.
                _AntennaMode = value.ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue" /> class.
        /// </summary>
        /// <param name="target">Target speed..</param>
        /// <param name="varLock">Locked speed..</param>
        /// <param name="patrol">Patrol speed..</param>
        /// <param name="antennaMode">Antenna mode.</param>
        public V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue(int target = default(int), int varLock = default(int), int patrol = default(int), AntennaModeEnum? antennaMode = default)
        {
            // Target, VarLock and Patrol use EmitDefaultValue=false. A speed of 0 is left out of
            // the JSON, and a missing field reads back as 0, so the two cases cannot be told
            // apart.
            Target = target;
            VarLock = varLock;
            Patrol = patrol;
            // This goes through the setter so that _AntennaMode, the field that is actually
            // serialized, stays in step with the enum.
            AntennaMode = antennaMode;
        }

        /// <summary>
        /// Target speed.
        /// </summary>
        /// <value>Target speed.</value>
        [DataMember(Name = "target", EmitDefaultValue = false)]
        public int Target { get; set; }

        /// <summary>
        /// Locked speed.
        /// </summary>
        /// <value>Locked speed.</value>
        [DataMember(Name = "lock", EmitDefaultValue = false)]
        public int VarLock { get; set; }

        /// <summary>
        /// Patrol speed.
        /// </summary>
        /// <value>Patrol speed.</value>
        [DataMember(Name = "patrol", EmitDefaultValue = false)]
        public int Patrol { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue {\n");
            sb.Append("  Target: ").Append(Target).Append("\n");
            sb.Append("  VarLock: ").Append(VarLock).Append("\n");
            sb.Append("  Patrol: ").Append(Patrol).Append("\n");
            // This prints the parsed enum, not the raw string. An unparseable raw value shows as
            // empty here.
            sb.Append("  AntennaMode: ").Append(AntennaMode).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The private _AntennaMode field is written under "antenna_mode" because it carries
            // JsonProperty. The public enum property is skipped.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue);
        }

        /// <summary>
        /// Returns true if V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue instances are equal
        /// </summary>
        /// <param name="input">Instance of V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue input)
        {
            if (input == null)
                return false;

            // Equality covers every serialized field. AntennaMode is compared as a nullable, so
            // two null modes count as equal.
            return
                (
                    this.Target == input.Target ||
                    this.Target.Equals(input.Target)
                ) &&
                (
                    this.VarLock == input.VarLock ||
                    this.VarLock.Equals(input.VarLock)
                ) &&
                (
                    this.Patrol == input.Patrol ||
                    this.Patrol.Equals(input.Patrol)
                ) &&
                (
                    this.AntennaMode == input.AntennaMode ||
                    this.AntennaMode.Equals(input.AntennaMode)
                );
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked, so validation always succeeds with no results.
            yield break;
        }
    }
}
