using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// Actor
    /// </summary>
    [DataContract(Name = "actor")]
    public partial class Actor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Actor" /> class.
        /// </summary>
        public Actor() { }
    }
}
