using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// FileSignature
    /// </summary>
    [DataContract(Name = "fileSignature")]
    public partial class FileSignature
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileSignature" /> class.
        /// </summary>
        public FileSignature() { }
    }
}
