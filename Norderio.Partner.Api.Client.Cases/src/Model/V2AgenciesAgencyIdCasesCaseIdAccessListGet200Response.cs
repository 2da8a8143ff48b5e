using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The access list of a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response")]
    public class V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response" /> class.
        /// </summary>
        /// <param name="data">The members of the access list.</param>
        public V2AgenciesAgencyIdCasesCaseIdAccessListGet200Response(List<V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner> data = default(List<V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner>))
        {
            this.Data = data;
        }

        /// <summary>
        /// The members of the access list.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public List<V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner> Data { get; set; }
    }
}
