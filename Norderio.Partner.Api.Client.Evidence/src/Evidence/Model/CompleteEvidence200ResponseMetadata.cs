using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CompleteEvidence200ResponseMetadata
    /// </summary>
    [DataContract(Name = "CompleteEvidence_200_response_metadata")]
    public partial class CompleteEvidence200ResponseMetadata
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteEvidence200ResponseMetadata" /> class.
        /// </summary>
        public CompleteEvidence200ResponseMetadata() { }
    }
}
