namespace Norderio.Partner.Api.Client.Transcription.Model {
    #pragma warning disable CS8618

    [System.Runtime.Serialization.DataContract(Name = "GetTranscriptionStatus_200_response_data")]
    public class GetTranscriptionStatus200ResponseData : System.IEquatable<GetTranscriptionStatus200ResponseData>, System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// The raw text, not the enum, is what gets serialized, so a status value the client enum
        /// doesn't know is kept as received and sent back unchanged.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "status", EmitDefaultValue = false)]
        [Newtonsoft.Json.JsonProperty("status")]
        private string _Status; [Newtonsoft.Json.JsonIgnore]
        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        public TranscriptStatus? Status { get { return System.Enum.TryParse(_Status, true, out TranscriptStatus result) ? result : null; } set { this._Status = value.ToString(); } }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTranscriptionStatus200ResponseData" /> class.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected GetTranscriptionStatus200ResponseData() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTranscriptionStatus200ResponseData" /> class.
        /// </summary>
        /// <param name="status">status.</param>
        /// <param name="varVersion">version of transcript (default to 0).</param>
        /// <param name="verified">verified (default to false).</param>
        /// <param name="locale">locale.</param>
        public GetTranscriptionStatus200ResponseData(TranscriptStatus? status = default, int varVersion = default, bool verified = false, TranscriptLocale locale = default)
        {
            // This goes through the Status setter, which stores the enum's text in _Status.
            // Reading Status parses that text back without regard to case.
            this.Status = status;
            this.Locale = locale;
            this.VarVersion = varVersion;
            this.Verified = verified;
        }

        /// <summary>
        /// version of transcript
        /// </summary>
        /// <value>version of transcript</value>
        [System.Runtime.Serialization.DataMember(Name = "version", EmitDefaultValue = false)]
        public int VarVersion { get; set; }

        /// <summary>
        /// Gets or Sets Verified
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "verified", EmitDefaultValue = true)]
        public bool Verified { get; set; }

        /// <summary>
        /// Gets or Sets Locale
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "locale", EmitDefaultValue = false)]
        public TranscriptLocale Locale { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            // The text form lists Status, VarVersion, Verified and Locale in that order. Status
            // shows the parsed value, so unparsable raw text shows as empty.
            sb.Append(ResourceStrings.GetString(38425));
            sb.Append(ResourceStrings.GetString(38646)).Append(Status).Append(ResourceStrings.GetString(38627));
            sb.Append(ResourceStrings.GetString(38629)).Append(VarVersion).Append(ResourceStrings.GetString(38627));
            sb.Append(ResourceStrings.GetString(38610)).Append(Verified).Append(ResourceStrings.GetString(38627));
            sb.Append(ResourceStrings.GetString(38593)).Append(Locale).Append(ResourceStrings.GetString(38627));
            sb.Append(ResourceStrings.GetString(38586));
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Output follows the serializer attributes. _Status is written instead of Status,
            // VarVersion is left out when it is 0, and Verified is always written, even when
            // false.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not a GetTranscriptionStatus200ResponseData, including null,
            // becomes null after the cast and compares unequal.
            return this.Equals(input as GetTranscriptionStatus200ResponseData);
        }

        /// <summary>
        /// Returns true if GetTranscriptionStatus200ResponseData instances are equal
        /// </summary>
        /// <param name="input">Instance of GetTranscriptionStatus200ResponseData to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetTranscriptionStatus200ResponseData input)
        {
            if (input == null)
                return false;

            // Status is compared by its parsed value, so raw texts that differ only in case count
            // as equal. Two texts that both fail to parse also match, because both read as null.
            return
                (
                    this.Status == input.Status ||
                    this.Status.Equals(input.Status)
                ) &&
                (
                    this.VarVersion == input.VarVersion ||
                    this.VarVersion.Equals(input.VarVersion)
                ) &&
                (
                    this.Verified == input.Verified ||
                    this.Verified.Equals(input.Verified)
                ) &&
                (
                    (object)this.Locale == (object)input.Locale ||
                    (this.Locale != null && this.Locale.Equals(input.Locale))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // This hashes the same four properties that Equals compares, so equal instances hash
            // alike. Keep both lists in step when a property is added.
            var hashCode = new System.HashCode();
            hashCode.Add(this.Status);
            hashCode.Add(this.VarVersion);
            hashCode.Add(this.Verified);
            hashCode.Add(this.Locale);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // VarVersion (int) minimum
            if (this.VarVersion < 1)
            {
                // VarVersion must be at least 1. An instance built with the constructor's default
                // version of 0 reports this error.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult(ResourceStrings.GetString(38591), [ResourceStrings.GetString(38761)]);
            }
        }
    }

}
