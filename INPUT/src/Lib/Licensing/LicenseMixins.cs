using INPUT.Common.Extensions;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Extensions;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Portable.Licensing;
using System.Globalization;

namespace INPUT.Lib.Licensing;

/// <summary>
/// Provides extensions for <see cref="Portable.Licensing.License"/>.
/// </summary>
public static class LicenseMixins
{
  /// <summary>
  /// Gets the value for a <see cref="LicenseFeature"/> on a <see cref="License"/>.
  /// </summary>
  /// <typeparam name="T">The value type.</typeparam>
  /// <param name="license">The license.</param>
  /// <param name="licenseFeature">The license feature.</param>
  /// <returns>The <typeparamref name="T"/> value for the <see cref="LicenseFeature"/>.</returns>
  public static T? GetFeatureValue<T>(this License license, LicenseFeature licenseFeature)
  {
    if (license is not null)
    {
      if (license.ProductFeatures is LicenseAttributes licenseAttributes)
      {
        if (licenseAttributes is not null)
        {
          var key = (license, licenseFeature);

          // Results are cached per licence instance and feature, so later changes to the licence's
          // features are not seen for the same instance; a miss is cached as default too.
          if (Values.TryGetValue(key, out var cachedValue) is false)
          {
            // Serialized names are tried first; the description is a fallback key, and the first
            // match wins.
            foreach (string serializedValue in licenseFeature.GetSerializedValues())
            {
              if (license.ProductFeatures.Contains(serializedValue))
              {
                // Conversion uses the invariant culture, so numbers and booleans in the licence
                // parse the same on every machine; a value that cannot convert throws here and
                // nothing is cached.
                return Values.Set(key,
                  (T)Convert.ChangeType(license.ProductFeatures.Get(serializedValue), typeof(T), CultureInfo.InvariantCulture));
              }
            }

            var description = licenseFeature.GetDescription();
            if (license.ProductFeatures.Contains(description))
            {
              return Values.Set(key,
                (T)Convert.ChangeType(license.ProductFeatures.Get(description), typeof(T), CultureInfo.InvariantCulture));
            }

            return Values.Set(key, default(T));
          }

          // The cast assumes each feature is always read as the same T; reading one feature as two
          // types fails on the second call.
          return (T)cachedValue!;
        }
      }
    }

    return default(T);
  }

  /// <summary>
  /// Gets the additional attributes for a <see cref="LicenseAttribute"/> on a <see cref="License"/>.
  /// </summary>
  /// <param name="license">The license.</param>
  /// <param name="attribute">The license attribute.</param>
  /// <returns>The value for the <see cref="LicenseAttribute"/>.</returns>
  public static string? GetAttribute(this License license, LicenseAttribute attribute)
  {
    string attributeName = attribute.GetDescription();

    // A licence without additional attributes, or without this one, yields null.
    if (license.AdditionalAttributes?.Contains(attributeName) is true)
    {
      return license.AdditionalAttributes.Get(attributeName);
    }

    return null;
  }

  /// <summary>
  /// Gets a value indicating whether the license has been deactivated, which is denoted by the value of
  /// the <see cref="LicenseFeature.LicenseDeactivated"/> feature being the <see cref="bool"/> value
  /// <see langword="true"/>.
  /// </summary>
  /// <param name="license">The license.</param>
  /// <returns>A value indicating whether the license has been deactivated.</returns>
  public static bool IsDeactivated(this License license)
  {
    var value = license.GetFeatureValue<string>(LicenseFeature.LicenseDeactivated);

    // Only a case-insensitive "True" counts; a missing feature or any other text means not
    // deactivated.
    return bool.TrueString
      .Equals(value, StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Entries carry no expiration, so the scan frequency only matters if expirations are added.
  /// </summary>
  private static MemoryCache Values { get; } =
    new(Options.Create(new MemoryCacheOptions
    {
      ExpirationScanFrequency = TimeSpan.FromMinutes(1)
    }));
}

public static class OnlineLicenseUpdateStatusMixins
{
  /// <summary>
  ///   Determines whether the license successfully updated.
  /// </summary>
  public static bool IsSuccess(this OnlineLicenseUpdateStatus status)
  {
    bool success;

    // Finding an identical licence or succeeding through a dongle counts as success as well.
    switch (status)
    {
      case OnlineLicenseUpdateStatus.Success:
      case OnlineLicenseUpdateStatus.IdenticalLicenseFound:
      case OnlineLicenseUpdateStatus.DongleSuccess:
        success = true;
        break;
      default:
        success = false;
        break;
    }

    return success;
  }
}
