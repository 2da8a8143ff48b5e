using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response
    /// </summary>
    [DataContract(Name = "V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response")]
    public class V4AgenciesAgencyIdUsersImportJobIdStatusGet200Response
    {
    }
}
