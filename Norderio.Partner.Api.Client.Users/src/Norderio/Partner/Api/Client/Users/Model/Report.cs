using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// Report
    /// </summary>
    [DataContract(Name = "Report")]
    public class Report
    {
    }
}
