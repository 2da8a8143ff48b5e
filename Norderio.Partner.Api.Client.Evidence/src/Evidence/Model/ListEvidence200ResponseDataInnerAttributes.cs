using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// ListEvidence200ResponseDataInnerAttributes
    /// </summary>
    [DataContract(Name = "ListEvidence_200_response_data_inner_attributes")]
    public partial class ListEvidence200ResponseDataInnerAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListEvidence200ResponseDataInnerAttributes() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListEvidence200ResponseDataInnerAttributes" /> class.
        /// </summary>
        public ListEvidence200ResponseDataInnerAttributes(string title = default, string externalId = default, EvidenceStatus? status = default, long? size = default, string uploadedOn = default, string recordedOn = default)
        {
            this.Title = title;
            this.ExternalId = externalId;
            this.Status = status;
            this.Size = size;
            this.UploadedOn = uploadedOn;
            this.RecordedOn = recordedOn;
        }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [DataMember(Name = "title", EmitDefaultValue = false)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets ExternalId
        /// </summary>
        [DataMember(Name = "externalId", EmitDefaultValue = false)]
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [DataMember(Name = "status", EmitDefaultValue = false)]
        public EvidenceStatus? Status { get; set; }

        /// <summary>
        /// Gets or Sets Size
        /// </summary>
        [DataMember(Name = "size", EmitDefaultValue = false)]
        public long? Size { get; set; }

        /// <summary>
        /// Gets or Sets UploadedOn
        /// </summary>
        [DataMember(Name = "uploadedOn", EmitDefaultValue = false)]
        public string UploadedOn { get; set; }

        /// <summary>
        /// Gets or Sets RecordedOn
        /// </summary>
        [DataMember(Name = "recordedOn", EmitDefaultValue = false)]
        public string RecordedOn { get; set; }
    }
}
