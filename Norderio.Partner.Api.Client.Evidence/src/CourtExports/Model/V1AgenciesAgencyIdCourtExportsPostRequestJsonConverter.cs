using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdCourtExportsPostRequest" />.
/// </summary>
internal class V1AgenciesAgencyIdCourtExportsPostRequestJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdCourtExportsPostRequest>
{
}
