using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Categories.Model
{
    /// <summary>
    /// One category.
    /// </summary>
    [DataContract(Name = "ListCategories_200_response_data_inner")]
    public class ListCategories200ResponseDataInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCategories200ResponseDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCategories200ResponseDataInner() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCategories200ResponseDataInner" /> class.
        /// </summary>
        /// <param name="id">ID of the category.</param>
        /// <param name="attributes">attributes.</param>
        public ListCategories200ResponseDataInner(string id = default, ListCategories200ResponseDataInnerAttributes attributes = default)
        {
            Id = id;
            Attributes = attributes;
        }

        /// <summary>
        /// ID of the category.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or Sets Attributes
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public ListCategories200ResponseDataInnerAttributes Attributes { get; set; }
    }
}
