using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// A folder of a case.
    /// </summary>
    [DataContract(Name = "ListFolders200ResponseDataInner")]
    public class ListFolders200ResponseDataInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListFolders200ResponseDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListFolders200ResponseDataInner() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListFolders200ResponseDataInner" /> class.
        /// </summary>
        /// <param name="id">The folder identifier.</param>
        /// <param name="attributes">The folder attributes.</param>
        public ListFolders200ResponseDataInner(string id = default(string), ListFolders200ResponseDataInnerAttributes attributes = default(ListFolders200ResponseDataInnerAttributes))
        {
            this.Id = id;
            this.Attributes = attributes;
        }

        /// <summary>
        /// The folder identifier.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// The folder attributes.
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public ListFolders200ResponseDataInnerAttributes Attributes { get; set; }
    }
}
