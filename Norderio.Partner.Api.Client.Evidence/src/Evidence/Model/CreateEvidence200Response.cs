using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CreateEvidence200Response
    /// </summary>
    [DataContract(Name = "CreateEvidence_200_response")]
    public partial class CreateEvidence200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidence200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CreateEvidence200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEvidence200Response" /> class.
        /// </summary>
        public CreateEvidence200Response(Guid id = default)
        {
            this.Id = id;
        }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public Guid Id { get; set; }
    }
}
