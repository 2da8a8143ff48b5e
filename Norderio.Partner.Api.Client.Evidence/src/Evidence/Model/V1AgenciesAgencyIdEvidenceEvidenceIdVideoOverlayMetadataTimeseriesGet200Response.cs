/*
 * Holds one response body of video overlay time-series data: a decimal start time and six
 * string-keyed dictionaries, one mapping to decimal lists and one to radar value objects.
 * Newtonsoft.Json creates instances through the protected constructor and fills them through the
 * setters, using the DataMember names as JSON keys. ToJson writes them back under the same keys.
 * Equality compares every member, and validation reports nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    [DataContract(Name = "_v1_agencies__agencyId__evidence__evidenceId__video_overlay_metadata_timeseries_get_200_response")]
    public class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response : IEquatable<V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response>, IValidatableObject
    {
        /// <summary>
        /// Newtonsoft.Json uses this constructor to create an empty instance and then sets each
        /// property from its JSON key, so fields missing from the JSON stay 0 or null.
        /// </summary>
        [JsonConstructor]
        protected V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response()
        {
        }

        /// <summary>
        /// Every parameter is optional, so omitted dictionaries stay null and the start time stays
        /// 0. The caller's dictionaries are stored by reference, so later changes to them show
        /// through the properties.
        /// </summary>
        public V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response(
            decimal locationStartTime = default(decimal),
            Dictionary<string, decimal> speed = default(Dictionary<string, decimal>),
            Dictionary<string, List<decimal>> gps = default(Dictionary<string, List<decimal>>),
            Dictionary<string, decimal> varBreak = default(Dictionary<string, decimal>),
            Dictionary<string, decimal> light = default(Dictionary<string, decimal>),
            Dictionary<string, decimal> siren = default(Dictionary<string, decimal>),
            Dictionary<string, V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue> radar = default(Dictionary<string, V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue>))
        {
            LocationStartTime = locationStartTime;
            Speed = speed;
            Gps = gps;
            VarBreak = varBreak;
            Light = light;
            Siren = siren;
            Radar = radar;
        }

        /// <summary>
        /// Because EmitDefaultValue is false, a start time of 0 is left out of the JSON, and null
        /// dictionaries below are omitted the same way.
        /// </summary>
        [DataMember(Name = "location_start_time", EmitDefaultValue = false)]
        public decimal LocationStartTime { get; set; }

        [DataMember(Name = "speed", EmitDefaultValue = false)]
        public Dictionary<string, decimal> Speed { get; set; }

        [DataMember(Name = "gps", EmitDefaultValue = false)]
        public Dictionary<string, List<decimal>> Gps { get; set; }

        /// <summary>
        /// Exposed as VarBreak but read and written under the JSON key "break".
        /// </summary>
        [DataMember(Name = "break", EmitDefaultValue = false)]
        public Dictionary<string, decimal> VarBreak { get; set; }

        [DataMember(Name = "light", EmitDefaultValue = false)]
        public Dictionary<string, decimal> Light { get; set; }

        [DataMember(Name = "siren", EmitDefaultValue = false)]
        public Dictionary<string, decimal> Siren { get; set; }

        [DataMember(Name = "radar", EmitDefaultValue = false)]
        public Dictionary<string, V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue> Radar { get; set; }

        /// <summary>
        /// Each dictionary is appended through Dictionary.ToString, which prints its type name
        /// rather than its entries; a null member appends nothing after the label.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response {\n");
            sb.Append("  LocationStartTime: ").Append(LocationStartTime).Append("\n");
            sb.Append("  Speed: ").Append(Speed).Append("\n");
            sb.Append("  Gps: ").Append(Gps).Append("\n");
            sb.Append("  VarBreak: ").Append(VarBreak).Append("\n");
            sb.Append("  Light: ").Append(Light).Append("\n");
            sb.Append("  Siren: ").Append(Siren).Append("\n");
            sb.Append("  Radar: ").Append(Radar).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        public virtual string ToJson()
        {
            // Writes indented JSON under the DataMember keys, so members holding default values
            // are skipped.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Any other type, or null, becomes null through the as cast and so compares unequal.
        /// </summary>
        public override bool Equals(object input)
        {
            return Equals(input as V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response);
        }

        public bool Equals(V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response input)
        {
            if (input == null)
            {
                return false;
            }

            // A dictionary matches when both references are the same, including both null, or when
            // both are non-null and SequenceEqual finds equal key/value pairs in the same
            // enumeration order; one null and one non-null never match.
            return
                (LocationStartTime == input.LocationStartTime || LocationStartTime.Equals(input.LocationStartTime)) &&
                (Speed == input.Speed || (Speed != null && input.Speed != null && Speed.SequenceEqual(input.Speed))) &&
                (Gps == input.Gps || (Gps != null && input.Gps != null && Gps.SequenceEqual(input.Gps))) &&
                (VarBreak == input.VarBreak || (VarBreak != null && input.VarBreak != null && VarBreak.SequenceEqual(input.VarBreak))) &&
                (Light == input.Light || (Light != null && input.Light != null && Light.SequenceEqual(input.Light))) &&
                (Siren == input.Siren || (Siren != null && input.Siren != null && Siren.SequenceEqual(input.Siren))) &&
                (Radar == input.Radar || (Radar != null && input.Radar != null && Radar.SequenceEqual(input.Radar)));
        }

        public override int GetHashCode()
        {
            HashCode hash = default(HashCode);
            hash.Add(LocationStartTime);
            hash.Add(Speed);
            hash.Add(Gps);
            hash.Add(VarBreak);
            hash.Add(Light);
            hash.Add(Siren);
            hash.Add(Radar);
            return hash.ToHashCode();
        }

        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked, so validating this model yields no errors.
            yield break;
        }
    }
}
