using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Categories.Model
{
    /// <summary>
    /// The categories of an agency.
    /// </summary>
    [DataContract(Name = "ListCategories_200_response")]
    public class ListCategories200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCategories200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCategories200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCategories200Response" /> class.
        /// </summary>
        /// <param name="data">The categories.</param>
        public ListCategories200Response(List<ListCategories200ResponseDataInner> data = default)
        {
            Data = data;
        }

        /// <summary>
        /// The categories.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<ListCategories200ResponseDataInner> Data { get; set; }
    }
}
