using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Categories.Model
{
    /// <summary>
    /// The created category.
    /// </summary>
    [DataContract(Name = "CreateCategory_201_response")]
    public class CreateCategory201Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCategory201Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected CreateCategory201Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCategory201Response" /> class.
        /// </summary>
        /// <param name="data">The created category.</param>
        public CreateCategory201Response(ListCategories200ResponseDataInner data = default)
        {
            Data = data;
        }

        /// <summary>
        /// The created category.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public ListCategories200ResponseDataInner Data { get; set; }
    }
}
