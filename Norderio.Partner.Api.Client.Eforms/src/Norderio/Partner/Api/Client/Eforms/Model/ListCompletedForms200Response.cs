using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
namespace Norderio.Partner.Api.Client.Eforms.Model
{
    /// <summary>
    /// The completed eForms of one piece of evidence.
    /// </summary>
    [DataContract(Name = "ListCompletedForms_200_response")]
    public class ListCompletedForms200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCompletedForms200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListCompletedForms200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListCompletedForms200Response" /> class.
        /// </summary>
        /// <param name="completedForms">The completed forms.</param>
        public ListCompletedForms200Response(List<Eform> completedForms = default)
        {
            CompletedForms = completedForms;
        }

        /// <summary>
        /// The completed forms.
        /// </summary>
        [DataMember(Name = "completedForms", EmitDefaultValue = false)]
        public List<Eform> CompletedForms { get; set; }
    }
}
