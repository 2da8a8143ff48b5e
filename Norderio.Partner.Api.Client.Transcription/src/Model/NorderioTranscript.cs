using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// Transcript model: monologue list, provider, speaker mapping, review flag, reviewer, version
    /// and confidence. Equality is by value, and validation checks the ranges of version and
    /// confidence.
    /// </summary>
    [DataContract(Name = "NorderioTranscript")]
    public class NorderioTranscript : IEquatable<NorderioTranscript>, IValidatableObject
    {


        /// <summary>
        /// Gets or Sets OriginalProvider
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum OriginalProviderEnum
        {
            /// <summary>
            /// Enum Rev for value: rev
            /// </summary>
            [EnumMember(Value = "rev")]
            Rev = 1,
            
            /// <summary>
            /// Enum Azure for value: azure
            /// </summary>
            [EnumMember(Value = "azure")]
            Azure = 2,
            
            /// <summary>
            /// Enum Manual for value: manual
            /// </summary>
            [EnumMember(Value = "manual")]
            Manual = 3
        }

        /// <summary>
        /// Gets or Sets OriginalProvider
        /// </summary>
        [DataMember(Name = "originalProvider", IsRequired = true, EmitDefaultValue = true)]
        [JsonProperty(PropertyName = "originalProvider")]
        private string _OriginalProvider;

        /// <summary>
        /// Gets or Sets OriginalProvider
        /// </summary>
        [JsonIgnore]
        public OriginalProviderEnum? OriginalProvider { 
            // Reads the stored string back case-insensitively, so both "rev" from the wire and
            // "Rev" map to OriginalProviderEnum.Rev.
            get {
                OriginalProviderEnum tempOriginalProvider;
                // TryParse matches member names, not the EnumMember values. Here they differ only
                // in case, which the ignoreCase flag covers.
                if(Enum.TryParse(_OriginalProvider, true, out tempOriginalProvider))
                  return tempOriginalProvider;
                // Any text that names no member, including a missing value, reads back as null
                // rather than throwing.
                return null; 
                }
            set {
                // Stores the EnumMember value, e.g. "azure", which is the member name in lower
                // case. A null value stores an empty string, which the getter reads back as null.
                _OriginalProvider = value.ToString().ToLowerInvariant();
                }
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="NorderioTranscript" /> class.
        /// </summary>
        /// <param name="norderioMonologues">norderioMonologues (required).</param>
        /// <param name="originalProvider">originalProvider (required).</param>
        /// <param name="speakerIdMapping">speakerIdMapping (required).</param>
        /// <param name="verified">verified (required).</param>
        /// <param name="verifier">verifier.</param>
        /// <param name="varVersion">varVersion.</param>
        /// <param name="averageConfidenceScore">averageConfidenceScore.</param>
        [JsonConstructorAttribute]
        protected NorderioTranscript() { }
        /// <summary>
        /// Every parameter has a default, but passing null for norderioMonologues or
        /// speakerIdMapping throws. originalProvider defaults to enum value 0, which names no
        /// member, so OriginalProvider then reads as null.
        /// </summary>
        public NorderioTranscript(List<NorderioMonologue> norderioMonologues = default(List<NorderioMonologue>), OriginalProviderEnum originalProvider = default(OriginalProviderEnum), NorderioTranscriptSpeakerIdMapping speakerIdMapping = default(NorderioTranscriptSpeakerIdMapping), bool verified = false, NorderioTranscriptVerifier verifier = default(NorderioTranscriptVerifier), int varVersion = default(int), double averageConfidenceScore = default(double))
        {
            // to ensure "norderioMonologues" is required (not null)
            if (norderioMonologues == null)
            {
                // This check runs before any property is set, so a failure never yields a partly
                // built instance.
                throw new ArgumentNullException("norderioMonologues", "norderioMonologues is a required property for NorderioTranscript and cannot be null");
            }
            else
            {
                // The caller's list is kept as given. Later changes to that list show up in this
                // transcript.
                this.NorderioMonologues = norderioMonologues;
            }
            // Goes through the string-backed setter above, so the stored form is the wire value.
            this.OriginalProvider = originalProvider;
            // to ensure "speakerIdMapping" is required (not null)
            if (speakerIdMapping == null)
            {
                // Only null is rejected here. A mapping with a null Key passes.
                throw new ArgumentNullException("speakerIdMapping", "speakerIdMapping is a required property for NorderioTranscript and cannot be null");
            }
            else
            {
                this.SpeakerIdMapping = speakerIdMapping;
            }
            this.Verified = verified;
            // Verifier is optional. Null is kept, and EmitDefaultValue = false leaves it out of
            // the output.
            this.Verifier = verifier;
            // The default of 0 fails the minimum-of-1 rule in Validate, so callers that validate
            // must pass a version.
            this.VarVersion = varVersion;
            // The default of 0 lies inside the accepted range of 0 to 1.
            this.AverageConfidenceScore = averageConfidenceScore;
        }
        
        /// <summary>
        /// Gets or Sets NorderioMonologues
        /// </summary>
        [DataMember(Name = "norderioMonologues", IsRequired = true, EmitDefaultValue = true)]
        public List<NorderioMonologue> NorderioMonologues { get; set; }

        /// <summary>
        /// Gets or Sets SpeakerIdMapping
        /// </summary>
        [DataMember(Name = "speakerIdMapping", IsRequired = true, EmitDefaultValue = true)]
        public NorderioTranscriptSpeakerIdMapping SpeakerIdMapping { get; set; }

        /// <summary>
        /// Gets or Sets Verified
        /// </summary>
        [DataMember(Name = "verified", IsRequired = true, EmitDefaultValue = true)]
        public bool Verified { get; set; }

        /// <summary>
        /// Gets or Sets Verifier
        /// </summary>
        [DataMember(Name = "verifier", EmitDefaultValue = false)]
        public NorderioTranscriptVerifier Verifier { get; set; }

        /// <summary>
        /// Gets or Sets VarVersion
        /// </summary>
        [DataMember(Name = "version", EmitDefaultValue = false)]
        public int VarVersion { get; set; }

        /// <summary>
        /// Gets or Sets AverageConfidenceScore
        /// </summary>
        [DataMember(Name = "averageConfidenceScore", EmitDefaultValue = false)]
        public double AverageConfidenceScore { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class NorderioTranscript {\n");
            // A List prints as its type name, not its items.
            sb.Append("  NorderioMonologues: ").Append(NorderioMonologues).Append("\n");
            // A null provider prints as an empty value.
            sb.Append("  OriginalProvider: ").Append(OriginalProvider).Append("\n");
            sb.Append("  SpeakerIdMapping: ").Append(SpeakerIdMapping).Append("\n");
            sb.Append("  Verified: ").Append(Verified).Append("\n");
            sb.Append("  Verifier: ").Append(Verifier).Append("\n");
            sb.Append("  VarVersion: ").Append(VarVersion).Append("\n");
            sb.Append("  AverageConfidenceScore: ").Append(AverageConfidenceScore).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serializes through the Json.NET attributes. The provider is written from the private
            // string field, and the public enum property is skipped.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any non-transcript, including null, becomes null here and compares unequal.
            return this.Equals(input as NorderioTranscript);
        }

        /// <summary>
        /// Returns true if NorderioTranscript instances are equal
        /// </summary>
        /// <param name="input">Instance of NorderioTranscript to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(NorderioTranscript input)
        {
            // A null argument is never equal, even to an instance whose fields are all unset.
            if (input == null)
                return false;

            // The first test in each pair is true for the same reference or both null. Otherwise
            // the values are compared. Monologues must match item by item in the same order, so
            // the same items in a different order are unequal.
            return 
                (
                    this.NorderioMonologues == input.NorderioMonologues ||
                    this.NorderioMonologues != null &&
                    input.NorderioMonologues != null &&
                    this.NorderioMonologues.SequenceEqual(input.NorderioMonologues)
                ) && 
                (
                    this.OriginalProvider == input.OriginalProvider ||
                    (this.OriginalProvider.Equals(input.OriginalProvider))
                ) && 
                (
                    this.SpeakerIdMapping == input.SpeakerIdMapping ||
                    (this.SpeakerIdMapping != null &&
                    this.SpeakerIdMapping.Equals(input.SpeakerIdMapping))
                ) && 
                (
                    this.Verified == input.Verified ||
                    (this.Verified.Equals(input.Verified))
                ) && 
                (
                    this.Verifier == input.Verifier ||
                    (this.Verifier != null &&
                    this.Verifier.Equals(input.Verifier))
                ) && 
                (
                    this.VarVersion == input.VarVersion ||
                    (this.VarVersion.Equals(input.VarVersion))
                ) && 
                (
                    this.AverageConfidenceScore == input.AverageConfidenceScore ||
                    (this.AverageConfidenceScore.Equals(input.AverageConfidenceScore))
                );
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // VarVersion (int) minimum
            if (this.VarVersion < 1)
            {
                // Zero or a negative version fails, so an instance built with the default version
                // never validates.
                yield return new ValidationResult("Invalid value for VarVersion, must be a value greater than or equal to 1.", new [] { "VarVersion" });
            }

            // AverageConfidenceScore (double) maximum
            if (this.AverageConfidenceScore > 1)
            {
                // The bounds are inclusive: exactly 1.0 passes and 1.0001 fails.
                yield return new ValidationResult("Invalid value for AverageConfidenceScore, must be a value less than or equal to 1.", new [] { "AverageConfidenceScore" });
            }

            // AverageConfidenceScore (double) minimum
            if (this.AverageConfidenceScore < 0)
            {
                // The bounds are inclusive: exactly 0.0 passes. Both checks run, but one value can
                // fail only one of them.
                yield return new ValidationResult("Invalid value for AverageConfidenceScore, must be a value greater than or equal to 0.", new [] { "AverageConfidenceScore" });
            }

            // Each failure is yielded as it is found, so callers see every violated rule, not just
            // the first.
            yield break;
        }
    }
}
