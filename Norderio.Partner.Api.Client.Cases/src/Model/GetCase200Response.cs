using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// A case.
    /// </summary>
    [DataContract(Name = "GetCase200Response")]
    public class GetCase200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetCase200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200Response" /> class.
        /// </summary>
        /// <param name="data">The case.</param>
        /// <param name="meta">The caller's permissions on the case.</param>
        public GetCase200Response(GetCase200ResponseData data = default(GetCase200ResponseData), GetCase200ResponseMeta meta = default(GetCase200ResponseMeta))
        {
            this.Data = data;
            this.Meta = meta;
        }

        /// <summary>
        /// The case.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public GetCase200ResponseData Data { get; set; }

        /// <summary>
        /// The caller's permissions on the case.
        /// </summary>
        [DataMember(Name = "meta", EmitDefaultValue = false)]
        public GetCase200ResponseMeta Meta { get; set; }
    }
}
