using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The folders of a case.
    /// </summary>
    [DataContract(Name = "ListFolders200Response")]
    public class ListFolders200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListFolders200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListFolders200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListFolders200Response" /> class.
        /// </summary>
        /// <param name="data">The folders.</param>
        public ListFolders200Response(List<ListFolders200ResponseDataInner> data = default(List<ListFolders200ResponseDataInner>))
        {
            this.Data = data;
        }

        /// <summary>
        /// The folders.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<ListFolders200ResponseDataInner> Data { get; set; }
    }
}
