using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// AttachFile200Response
    /// </summary>
    [DataContract(Name = "AttachFile_200_response")]
    public partial class AttachFile200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttachFile200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected AttachFile200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachFile200Response" /> class.
        /// </summary>
        public AttachFile200Response(Guid id = default)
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
