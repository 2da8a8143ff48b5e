using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
namespace Norderio.Partner.Api.Client.Eforms.Model
{
    /// <summary>
    /// An eForm template.
    /// </summary>
    [DataContract(Name = "template")]
    public class Template
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Template" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected Template() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="Template" /> class.
        /// </summary>
        /// <param name="templateId">ID of the template.</param>
        /// <param name="templateName">Name of the template.</param>
        public Template(Guid templateId = default, string templateName = default)
        {
            TemplateId = templateId;
            TemplateName = templateName;
        }

        /// <summary>
        /// ID of the template.
        /// </summary>
        [DataMember(Name = "templateId", EmitDefaultValue = false)]
        public Guid TemplateId { get; set; }

        /// <summary>
        /// Name of the template.
        /// </summary>
        [DataMember(Name = "templateName", EmitDefaultValue = false)]
        public string TemplateName { get; set; }
    }
}
