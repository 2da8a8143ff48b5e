using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The created case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesPost201ResponseData")]
    public class V2AgenciesAgencyIdCasesPost201ResponseData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesPost201ResponseData" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesPost201ResponseData() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesPost201ResponseData" /> class.
        /// </summary>
        /// <param name="id">The case identifier.</param>
        /// <param name="attributes">The case attributes.</param>
        public V2AgenciesAgencyIdCasesPost201ResponseData(Guid id = default(Guid), V2AgenciesAgencyIdCasesPost201ResponseDataAttributes attributes = default(V2AgenciesAgencyIdCasesPost201ResponseDataAttributes))
        {
            this.Id = id;
            this.Attributes = attributes;
        }

        /// <summary>
        /// The case identifier.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// The case attributes.
        /// </summary>
        [DataMember(Name = "attributes", EmitDefaultValue = false)]
        public V2AgenciesAgencyIdCasesPost201ResponseDataAttributes Attributes { get; set; }
    }
}
