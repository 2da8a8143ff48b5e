using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// One evidence entry of an add-to-case or add-to-folder request.
    /// </summary>
    [DataContract(Name = "AddEvidenceToCaseRequestDataInner")]
    public class AddEvidenceToCaseRequestDataInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddEvidenceToCaseRequestDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected AddEvidenceToCaseRequestDataInner() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEvidenceToCaseRequestDataInner" /> class.
        /// </summary>
        /// <param name="lid">Local identifier of the entry within the request.</param>
        /// <param name="id">The evidence identifier.</param>
        public AddEvidenceToCaseRequestDataInner(string lid = default(string), string id = default(string))
        {
            this.Lid = lid;
            this.Id = id;
        }

        /// <summary>
        /// Local identifier of the entry within the request.
        /// </summary>
        [DataMember(Name = "lid", EmitDefaultValue = false)]
        public string Lid { get; set; }

        /// <summary>
        /// The evidence identifier.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }
    }
}
