using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
namespace Norderio.Partner.Api.Client.Eforms.Model
{
    /// <summary>
    /// A completed eForm attached to a piece of evidence.
    /// </summary>
    [DataContract(Name = "eform")]
    public class Eform
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Eform" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected Eform() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="Eform" /> class.
        /// </summary>
        /// <param name="completedFormId">ID of the completed form.</param>
        /// <param name="templateId">ID of the template the form was made from.</param>
        /// <param name="templateName">Name of that template.</param>
        /// <param name="fields">The fields of the form.</param>
        public Eform(Guid completedFormId = default, Guid templateId = default, string templateName = default, List<EformField> fields = default)
        {
            CompletedFormId = completedFormId;
            TemplateId = templateId;
            TemplateName = templateName;
            Fields = fields;
        }

        /// <summary>
        /// ID of the completed form.
        /// </summary>
        [DataMember(Name = "completedFormId", EmitDefaultValue = false)]
        public Guid CompletedFormId { get; set; }

        /// <summary>
        /// ID of the template the form was made from.
        /// </summary>
        [DataMember(Name = "templateId", EmitDefaultValue = false)]
        public Guid TemplateId { get; set; }

        /// <summary>
        /// Name of that template.
        /// </summary>
        [DataMember(Name = "templateName", EmitDefaultValue = false)]
        public string TemplateName { get; set; }

        /// <summary>
        /// The fields of the form.
        /// </summary>
        [DataMember(Name = "fields", EmitDefaultValue = false)]
        public List<EformField> Fields { get; set; }
    }
}
