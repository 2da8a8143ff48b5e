using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Attributes of a case.
    /// </summary>
    [DataContract(Name = "GetCase200ResponseDataAttributes")]
    public class GetCase200ResponseDataAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200ResponseDataAttributes" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetCase200ResponseDataAttributes() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetCase200ResponseDataAttributes" /> class.
        /// </summary>
        /// <param name="title">The case title.</param>
        public GetCase200ResponseDataAttributes(string title = default(string))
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
