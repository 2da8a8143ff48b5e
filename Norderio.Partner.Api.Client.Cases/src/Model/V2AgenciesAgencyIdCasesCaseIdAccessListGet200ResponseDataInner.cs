using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// A member of a case access list.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner")]
    public class V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner" /> class.
        /// </summary>
        /// <param name="id">The member identifier.</param>
        /// <param name="type">The member type (such as user or group).</param>
        public V2AgenciesAgencyIdCasesCaseIdAccessListGet200ResponseDataInner(string id = default(string), string type = default(string))
        {
            this.Id = id;
            this.Type = type;
        }

        /// <summary>
        /// The member identifier.
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// The member type (such as user or group).
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }
    }
}
