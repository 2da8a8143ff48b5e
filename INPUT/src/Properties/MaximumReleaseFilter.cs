using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Microsoft.FeatureManagement;

namespace INPUT.Properties;

/// <summary>
///   Requires a release be equal to or prior to the one specified in the settings.
/// </summary>
public class MaximumReleaseFilter : IFeatureFilter, IFilterParametersBinder
{
  private class Settings
  {
    public ReleaseType Type { get; init; } = ReleaseType.Unknown;
  }

  /// <summary>
  /// Order matters: the filter compares these by their numeric position, from least to most stable.
  /// </summary>
  private enum ReleaseType
  {
    Unknown,
    Development,
    Canary,
    Alpha,
    Beta,
    Release
  }

  private IOptionsMonitor<ReleaseChannelOptions> _channel;

  /// <summary>
  ///   Initializes a new instance of the <see cref="MaximumReleaseFilter"/> class.
  /// </summary>
  public MaximumReleaseFilter(IOptionsMonitor<ReleaseChannelOptions> channel)
  {
    _channel = channel;
  }

  /// <summary>
  ///   Gets the <see cref="object"/> parameter representing the filter context.
  /// </summary>
  public object BindParameters(IConfiguration parameters)
  {
    return parameters.Get<Settings>() ?? new Settings();
  }

  /// <summary>
  ///   Determines whether a feature is enabled.
  /// </summary>
  public Task<bool> EvaluateAsync(FeatureFilterEvaluationContext context)
  {
    string? releaseType = _channel.CurrentValue.ReleaseType;

    // With no release type configured the feature is always enabled.
    if (releaseType is null)
    {
      return Task.FromResult(true);
    }

    // An unrecognised release type disables the feature.
    if (Enum.TryParse(releaseType.Trim(), true, out ReleaseType release) is false)
    {
      return Task.FromResult(false);
    }

    // Settings are usually pre-bound by the feature manager; binding here covers callers that skip
    // that step.
    if (context.Settings is not Settings settings)
    {
      settings = (Settings)BindParameters(context.Parameters);
    }

    // Enabled when the configured maximum is at or beyond the running channel; for example a
    // maximum of Beta enables Alpha and Beta but not Release, and an unset maximum (Unknown)
    // enables nothing.
    return Task.FromResult(settings.Type >= release);
  }
}
