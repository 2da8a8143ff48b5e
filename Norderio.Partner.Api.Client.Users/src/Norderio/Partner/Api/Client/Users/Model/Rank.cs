using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// Rank
    /// </summary>
    [DataContract(Name = "Rank")]
    public class Rank
    {
    }
}
