using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// CompleteFile200ResponseIngestion
    /// </summary>
    [DataContract(Name = "CompleteFile_200_response_ingestion")]
    public partial class CompleteFile200ResponseIngestion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteFile200ResponseIngestion" /> class.
        /// </summary>
        public CompleteFile200ResponseIngestion() { }
    }
}
