using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// Supervisor
    /// </summary>
    [DataContract(Name = "Supervisor")]
    public class Supervisor
    {
    }
}
