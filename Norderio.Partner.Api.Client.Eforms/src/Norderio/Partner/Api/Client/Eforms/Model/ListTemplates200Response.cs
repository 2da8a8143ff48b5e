using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
namespace Norderio.Partner.Api.Client.Eforms.Model
{
    /// <summary>
    /// The eForm templates of a partner.
    /// </summary>
    [DataContract(Name = "ListTemplates_200_response")]
    public class ListTemplates200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListTemplates200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected ListTemplates200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListTemplates200Response" /> class.
        /// </summary>
        /// <param name="templates">The templates.</param>
        public ListTemplates200Response(List<Template> templates = default)
        {
            Templates = templates;
        }

        /// <summary>
        /// The templates.
        /// </summary>
        [DataMember(Name = "templates", EmitDefaultValue = false)]
        public List<Template> Templates { get; set; }
    }
}
