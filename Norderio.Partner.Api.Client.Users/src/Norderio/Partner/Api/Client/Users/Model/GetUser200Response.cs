using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// One user, with the resources it refers to.
    /// </summary>
    [DataContract(Name = "GetUser_200_response")]
    public class GetUser200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetUser200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetUser200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetUser200Response" /> class.
        /// </summary>
        /// <param name="data">The user.</param>
        /// <param name="included">Resources the user refers to.</param>
        /// <param name="links">links.</param>
        public GetUser200Response(ListUsers200ResponseDataInner data = default, List<GetUser200ResponseIncludedInner> included = default, GetUser200ResponseLinks links = default)
        {
            Data = data;
            Included = included;
            Links = links;
        }

        /// <summary>
        /// The user.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public ListUsers200ResponseDataInner Data { get; set; }

        /// <summary>
        /// Resources the user refers to.
        /// </summary>
        [DataMember(Name = "included", EmitDefaultValue = false)]
        public List<GetUser200ResponseIncludedInner> Included { get; set; }

        /// <summary>
        /// Gets or Sets Links
        /// </summary>
        [DataMember(Name = "links", EmitDefaultValue = false)]
        public GetUser200ResponseLinks Links { get; set; }
    }
}
