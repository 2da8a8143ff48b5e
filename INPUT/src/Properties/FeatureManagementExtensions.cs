/*
 * Checks whether a Feature enum value is enabled by mapping it to its flag name and asking the
 * feature manager. Values without a mapping report false.
 */
using CommunityToolkit.Diagnostics;
using Microsoft.FeatureManagement;

namespace INPUT.Properties;

public static class FeatureManagementExtensions
{
  public static async Task<bool> IsEnabledAsync(this IFeatureManager manager, Feature feature)
  {
    Guard.IsNotNull(manager);

    // Only the listed members map to a name. Any other value, including an undefined cast, yields
    // null.
    string? featureName = feature switch
    {
      Feature.UploadToEcom => nameof(Feature.UploadToEcom),

      Feature.AllowDevelopmentTelemetry => nameof(Feature.AllowDevelopmentTelemetry),

      Feature.CreateCourtPackage => nameof(Feature.CreateCourtPackage),

      Feature.CaseFiles => nameof(Feature.CaseFiles),

      Feature.EvidenceHydration => nameof(Feature.EvidenceHydration),

      Feature.RequireFullApp => nameof(Feature.RequireFullApp),

      Feature.UploadProjects => nameof(Feature.UploadProjects),

      _ => null
    };

    if (featureName is not null)
    {
      return await manager.IsEnabledAsync(featureName)
        .ConfigureAwait(false);
    }

    return false;
  }
}
