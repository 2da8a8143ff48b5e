using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CompleteFileRequest
    /// </summary>
    [DataContract(Name = "CompleteFile_request")]
    public partial class CompleteFileRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteFileRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CompleteFileRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteFileRequest" /> class.
        /// </summary>
        public CompleteFileRequest(CreateEvidenceRequestIngestion ingestion = default)
        {
            this.Ingestion = ingestion;
        }

        /// <summary>
        /// Gets or Sets Ingestion
        /// </summary>
        [DataMember(Name = "ingestion", EmitDefaultValue = false)]
        public CreateEvidenceRequestIngestion Ingestion { get; set; }
    }
}
