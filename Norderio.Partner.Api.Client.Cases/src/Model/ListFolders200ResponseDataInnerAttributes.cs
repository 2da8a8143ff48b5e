using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Attributes of a folder.
    /// </summary>
    [DataContract(Name = "ListFolders200ResponseDataInnerAttributes")]
    public class ListFolders200ResponseDataInnerAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListFolders200ResponseDataInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListFolders200ResponseDataInnerAttributes() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListFolders200ResponseDataInnerAttributes" /> class.
        /// </summary>
        /// <param name="name">The folder name.</param>
        public ListFolders200ResponseDataInnerAttributes(string name = default(string))
        {
            this.Name = name;
        }

        /// <summary>
        /// The folder name.
        /// </summary>
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
