namespace Norderio.Partner.Api.Client.Transcription.Model {
    /// <summary>
    /// The contract name fixes the serialized type name, so it must stay stable even if the class
    /// is renamed.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "SubmitTranscriptionRequest_request")]
    public class SubmitTranscriptionRequestRequest : System.IEquatable<SubmitTranscriptionRequestRequest>, System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SubmitTranscriptionRequestRequest" /> class.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected SubmitTranscriptionRequestRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="SubmitTranscriptionRequestRequest" /> class.
        /// </summary>
        /// <param name="locale">locale.</param>
        public SubmitTranscriptionRequestRequest(TranscriptLocale locale = default)
        {
            // A locale left out here takes the TranscriptLocale default, and that value is sent as
            // the request's language.
            this.Locale = locale;
        }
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
            sb.Append(ResourceStrings.GetString(38754));
            // The text form shows only Locale, wrapped in the class's opening and closing text.
            sb.Append(ResourceStrings.GetString(38719)).Append(Locale).Append(ResourceStrings.GetString(38696));
            sb.Append(ResourceStrings.GetString(38698));
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serialization follows the DataMember attributes, so Locale is omitted when it holds
            // its default value.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not a SubmitTranscriptionRequestRequest, including null, becomes
            // null after the cast and compares unequal.
            return this.Equals(input as SubmitTranscriptionRequestRequest);
        }

        /// <summary>
        /// Returns true if SubmitTranscriptionRequestRequest instances are equal
        /// </summary>
        /// <param name="input">Instance of SubmitTranscriptionRequestRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(SubmitTranscriptionRequestRequest input)
        {
            if (input == null)
                return false;

            // Locale is the only member, so two requests are equal exactly when their locales are
            // equal.
            return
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
            var hashCode = new System.HashCode();
            // Only Locale is hashed, to match Equals. Any member added later must go into both.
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
            // This request has no rules to check, so validation always returns no results.
            yield break;
        }
    }

}
