using System.IO;
using System.Reflection;
using INPUT.Properties;
using Microsoft.Extensions.Configuration;
using Norderio.Partner.Api.Client;

namespace INPUT;

/// <summary>
/// Fixed names the app shares between its parts.
/// </summary>
public static partial class Constants
{
    /// <summary>The named HttpClient of the extended-access services; also the OAuth client id.</summary>
    public const string NorderioExtendedAccessClientName = "INPUT.ExtendedAccess";

    /// <summary>The retry policy the partner client puts in its policy registry.</summary>
    public const string NorderioConnectPolicy = ServiceRegistration.RetryOnUnauthorizedPolicyKey;

    /// <summary>
    /// The address the sign-in redirects back to. It is a setting: read from the embedded
    /// appsettings.json, overridden by an INPUT_-prefixed environment variable, as the host reads it.
    /// </summary>
    public static string NorderioAuthApiUri { get; } =
        new ConfigurationBuilder()
            .AddJsonStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(AppservicesOptions.RelativePath)
                           ?? throw new FileNotFoundException("Unable to load configuration"))
            .AddEnvironmentVariables("INPUT_")
            .Build()[nameof(NorderioAuthApiUri)]
        ?? throw new InvalidOperationException($"{nameof(NorderioAuthApiUri)} is not configured");

    public static class ProjectMapProperties
    {
    }

    public static class ProjectMapConstants
    {
    }

    public static class SettingsConstants
    {
    }

    /// <summary>Page names reported to telemetry when a dialog opens.</summary>
    public static class TelemetryPages
    {
        public const string SnapToDialog = nameof(SnapToDialog);
        public const string GoToDialog = nameof(GoToDialog);
        public const string StepIntervalDialog = nameof(StepIntervalDialog);
    }
}
