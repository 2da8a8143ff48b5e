using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Categories.Model
{
    /// <summary>
    /// Category definition to create in the agency catalog.
    /// </summary>
    [DataContract(Name = "CreateCategory_request")]
    public class CreateCategoryRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCategoryRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CreateCategoryRequest() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCategoryRequest" /> class.
        /// </summary>
        /// <param name="name">Name of the category (required).</param>
        public CreateCategoryRequest(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Name of the category.
        /// </summary>
        [DataMember(Name = "name", IsRequired = true, EmitDefaultValue = true)]
        public string Name { get; set; }
    }
}
