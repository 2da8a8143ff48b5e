using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// V1AgenciesAgencyIdTagsGet200Response
    /// </summary>
    [DataContract(Name = "_v1_agencies__agencyId__tags_get_200_response")]
    public partial class V1AgenciesAgencyIdTagsGet200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="V1AgenciesAgencyIdTagsGet200Response" /> class.
        /// </summary>
        public V1AgenciesAgencyIdTagsGet200Response() { }
    }
}
