using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Response of creating a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesPost201Response")]
    public class V2AgenciesAgencyIdCasesPost201Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesPost201Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesPost201Response() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesPost201Response" /> class.
        /// </summary>
        /// <param name="data">The created case.</param>
        public V2AgenciesAgencyIdCasesPost201Response(V2AgenciesAgencyIdCasesPost201ResponseData data = default(V2AgenciesAgencyIdCasesPost201ResponseData))
        {
            this.Data = data;
        }

        /// <summary>
        /// The created case.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public V2AgenciesAgencyIdCasesPost201ResponseData Data { get; set; }
    }
}
