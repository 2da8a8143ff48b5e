using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// UpdateEvidenceTitleRequest
    /// </summary>
    [DataContract(Name = "UpdateEvidenceTitle_request")]
    public partial class UpdateEvidenceTitleRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateEvidenceTitleRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UpdateEvidenceTitleRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateEvidenceTitleRequest" /> class.
        /// </summary>
        public UpdateEvidenceTitleRequest(string title = default)
        {
            this.Title = title;
        }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [DataMember(Name = "title", EmitDefaultValue = false)]
        public string Title { get; set; }
    }
}
