using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CreateEvidenceRequestMetadata
    /// </summary>
    [DataContract(Name = "CreateEvidence_request_metadata")]
    public partial class CreateEvidenceRequestMetadata
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadata" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CreateEvidenceRequestMetadata() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidenceRequestMetadata" /> class.
        /// </summary>
        public CreateEvidenceRequestMetadata(string title = default, string description = default, CreateEvidenceRequestMetadataExternalId externalId = default, DateTime recordedOn = default, List<IngestionCategoriesInner> categories = default, List<TagsIngestionInner> tags = default, CreateEvidenceRequestMetadataGps gps = default, CreateEvidenceRequestMetadataRelationships relationships = default)
        {
            this.Title = title;
            this.Description = description;
            this.ExternalId = externalId;
            this.RecordedOn = recordedOn;
            this.Categories = categories;
            this.Tags = tags;
            this.Gps = gps;
            this.Relationships = relationships;
        }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [DataMember(Name = "title", EmitDefaultValue = false)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [DataMember(Name = "description", EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets ExternalId
        /// </summary>
        [DataMember(Name = "externalId", EmitDefaultValue = false)]
        public CreateEvidenceRequestMetadataExternalId ExternalId { get; set; }

        /// <summary>
        /// Gets or Sets RecordedOn
        /// </summary>
        [DataMember(Name = "recordedOn", EmitDefaultValue = false)]
        public DateTime RecordedOn { get; set; }

        /// <summary>
        /// Gets or Sets Categories
        /// </summary>
        [DataMember(Name = "categories", EmitDefaultValue = false)]
        public List<IngestionCategoriesInner> Categories { get; set; }

        /// <summary>
        /// Gets or Sets Tags
        /// </summary>
        [DataMember(Name = "tags", EmitDefaultValue = false)]
        public List<TagsIngestionInner> Tags { get; set; }

        /// <summary>
        /// Gets or Sets Gps
        /// </summary>
        [DataMember(Name = "gps", EmitDefaultValue = false)]
        public CreateEvidenceRequestMetadataGps Gps { get; set; }

        /// <summary>
        /// Gets or Sets Relationships
        /// </summary>
        [DataMember(Name = "relationships", EmitDefaultValue = false)]
        public CreateEvidenceRequestMetadataRelationships Relationships { get; set; }
    }
}
