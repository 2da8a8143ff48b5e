using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The evidence to add to a folder of a case.
    /// </summary>
    [DataContract(Name = "AddEvidenceToFolderRequest")]
    public class AddEvidenceToFolderRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddEvidenceToFolderRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected AddEvidenceToFolderRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEvidenceToFolderRequest" /> class.
        /// </summary>
        /// <param name="data">The evidence entries.</param>
        public AddEvidenceToFolderRequest(List<AddEvidenceToCaseRequestDataInner> data = default(List<AddEvidenceToCaseRequestDataInner>))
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
