using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// IngestionCategoriesInner
    /// </summary>
    [DataContract(Name = "ingestion_categories_inner")]
    public partial class IngestionCategoriesInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IngestionCategoriesInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected IngestionCategoriesInner() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="IngestionCategoriesInner" /> class.
        /// </summary>
        public IngestionCategoriesInner(string name = default)
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
