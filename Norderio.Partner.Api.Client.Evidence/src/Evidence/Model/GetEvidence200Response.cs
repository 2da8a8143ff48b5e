using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// GetEvidence200Response
    /// </summary>
    [DataContract(Name = "GetEvidence_200_response")]
    public partial class GetEvidence200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetEvidence200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvidence200Response" /> class.
        /// </summary>
        public GetEvidence200Response(GetEvidence200ResponseData data = default)
        {
            this.Data = data;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public GetEvidence200ResponseData Data { get; set; }
    }
}
