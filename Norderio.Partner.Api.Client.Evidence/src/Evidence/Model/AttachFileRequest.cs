using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// AttachFileRequest
    /// </summary>
    [DataContract(Name = "AttachFile_request")]
    public partial class AttachFileRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttachFileRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected AttachFileRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachFileRequest" /> class.
        /// </summary>
        public AttachFileRequest(CreateEvidenceRequestIngestion ingestion = default, string name = default, long size = default, AttachFileRequestMediaType mediaType = default)
        {
            this.Ingestion = ingestion;
            this.Name = name;
            this.Size = size;
            this.MediaType = mediaType;
        }

        /// <summary>
        /// Gets or Sets Ingestion
        /// </summary>
        [DataMember(Name = "ingestion", EmitDefaultValue = false)]
        public CreateEvidenceRequestIngestion Ingestion { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets Size
        /// </summary>
        [DataMember(Name = "size", EmitDefaultValue = false)]
        public long Size { get; set; }

        /// <summary>
        /// Gets or Sets MediaType
        /// </summary>
        [DataMember(Name = "mediaType", EmitDefaultValue = false)]
        public AttachFileRequestMediaType MediaType { get; set; }
    }
}
