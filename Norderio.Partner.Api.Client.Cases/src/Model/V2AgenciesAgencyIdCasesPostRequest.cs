using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Request to create a case.
    /// </summary>
    [DataContract(Name = "V2AgenciesAgencyIdCasesPostRequest")]
    public class V2AgenciesAgencyIdCasesPostRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesPostRequest" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected V2AgenciesAgencyIdCasesPostRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="V2AgenciesAgencyIdCasesPostRequest" /> class.
        /// </summary>
        /// <param name="title">The case title.</param>
        public V2AgenciesAgencyIdCasesPostRequest(string title = default(string))
        {
            this.Title = title;
        }

        /// <summary>
        /// The case title.
        /// </summary>
        [DataMember(Name = "title", EmitDefaultValue = false)]
        public string Title { get; set; }
    }
}
