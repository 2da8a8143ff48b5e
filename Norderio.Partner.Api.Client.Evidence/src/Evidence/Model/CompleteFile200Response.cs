using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{ 
    /// <summary>
    /// CompleteFile200Response
    /// </summary>
    [DataContract(Name = "CompleteFile_200_response")]
    public class CompleteFile200Response : IEquatable<CompleteFile200Response>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteFile200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CompleteFile200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteFile200Response" /> class.
        /// </summary>
        /// <param name="ingestion">ingestion.</param>
        /// <param name="name">The name of the file..</param>
        /// <param name="size">The size of the file in bytes..</param>
        /// <param name="mediaType">mediaType.</param>
        public CompleteFile200Response(CompleteFile200ResponseIngestion? ingestion = default, string? name = default, long size = default, AttachFileRequestMediaType? mediaType = default)
        {
            // Every argument is optional and nothing is checked, because any field may be absent
            // from the reply.
            this.Ingestion = ingestion;
            this.Name = name;
            // Size is a non-nullable long, so a missing size and a real size of 0 both read as 0.
            this.Size = size;
            this.MediaType = mediaType;
        }

        /// <summary>
        /// Gets or Sets Ingestion
        /// </summary>
        [DataMember(Name = "ingestion", EmitDefaultValue = false)]
        public CompleteFile200ResponseIngestion? Ingestion { get; set; }

        /// <summary>
        /// The name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string? Name { get; set; }

        /// <summary>
        /// The size of the file in bytes.
        /// </summary>
        /// <value>The size of the file in bytes.</value>
        [DataMember(Name = "size", EmitDefaultValue = false)]
        public long Size { get; set; }

        /// <summary>
        /// Gets or Sets MediaType
        /// </summary>
        [DataMember(Name = "mediaType", EmitDefaultValue = false)]
        public AttachFileRequestMediaType? MediaType { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(kj.axh(36673));
            sb.Append(kj.axh(36768)).Append(Ingestion).Append(kj.axh(36754));
            sb.Append(kj.axh(36752)).Append(Name).Append(kj.axh(36754));
            // Size goes through StringBuilder.Append(long), which uses the current culture's
            // number format.
            sb.Append(kj.axh(36743)).Append(Size).Append(kj.axh(36754));
            sb.Append(kj.axh(36862)).Append(MediaType).Append(kj.axh(36754));
            sb.Append(kj.axh(36848));
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // EmitDefaultValue = false drops a Size of 0 as well as the null fields, so an empty
            // file's JSON has no size member.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? input)
        {
            return this.Equals(input as CompleteFile200Response);
        }

        /// <summary>
        /// Returns true if CompleteFile200Response instances are equal
        /// </summary>
        /// <param name="input">Instance of CompleteFile200Response to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CompleteFile200Response? input)
        {
            if (input == null)
            {
                return false;
            }
            // Each field matches when both sides are null or when Equals holds; Name uses ordinal,
            // case-sensitive string equality, so names that differ only in case are unequal.
            return 
                (
                    this.Ingestion == input.Ingestion ||
                    (this.Ingestion != null &&
                    this.Ingestion.Equals(input.Ingestion))
                ) && 
                (
                    this.Name == input.Name ||
                    (this.Name != null &&
                    this.Name.Equals(input.Name))
                ) && 
                (
                    this.Size == input.Size ||
                    this.Size.Equals(input.Size)
                ) && 
                (
                    this.MediaType == input.MediaType ||
                    (this.MediaType != null &&
                    this.MediaType.Equals(input.MediaType))
                );
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Nothing is checked here, so a Size below 0 or a null Name passes validation.
            yield break;
        }
    }
}
