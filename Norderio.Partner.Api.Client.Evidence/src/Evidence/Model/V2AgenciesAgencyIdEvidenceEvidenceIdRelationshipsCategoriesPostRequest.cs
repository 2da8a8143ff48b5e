using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest
    /// </summary>
    [DataContract(Name = "_v2_agencies__agencyId__evidence__evidenceId__relationships_categories_post_request")]
    public partial class V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest" /> class.
        /// </summary>
        public V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest(List<string> categories = default)
        {
            this.Categories = categories;
        }

        /// <summary>
        /// Gets or Sets Categories
        /// </summary>
        [DataMember(Name = "categories", EmitDefaultValue = false)]
        public List<string> Categories { get; set; }
    }
}
