using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Members to add to a case access list.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest")]
    public class V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest" /> class.
        /// </summary>
        /// <param name="data">The members to add.</param>
        public V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest(List<V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner> data = default(List<V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner>))
        {
            this.Data = data;
        }

        /// <summary>
        /// The members to add.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner> Data { get; set; }
    }
}
