using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// Role
    /// </summary>
    [DataContract(Name = "Role")]
    public class Role
    {
    }
}
