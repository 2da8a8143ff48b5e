using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The evidence to add to a case.
    /// </summary>
    [DataContract(Name = "AddEvidenceToCaseRequest")]
    public class AddEvidenceToCaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddEvidenceToCaseRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected AddEvidenceToCaseRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEvidenceToCaseRequest" /> class.
        /// </summary>
        /// <param name="data">The evidence entries.</param>
        public AddEvidenceToCaseRequest(List<AddEvidenceToCaseRequestDataInner> data = default(List<AddEvidenceToCaseRequestDataInner>))
        {
            this.Data = data;
        }

        /// <summary>
        /// The evidence entries.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<AddEvidenceToCaseRequestDataInner> Data { get; set; }
    }
}
