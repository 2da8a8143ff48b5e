using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Categories.Model
{
    /// <summary>
    /// The attributes of a category.
    /// </summary>
    [DataContract(Name = "ListCategories_200_response_data_inner_attributes")]
    public class ListCategories200ResponseDataInnerAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCategories200ResponseDataInnerAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCategories200ResponseDataInnerAttributes() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCategories200ResponseDataInnerAttributes" /> class.
        /// </summary>
        /// <param name="name">Name of the category.</param>
        public ListCategories200ResponseDataInnerAttributes(string name = default)
        {
            Name = name;
        }

        /// <summary>
        /// Name of the category.
        /// </summary>
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
