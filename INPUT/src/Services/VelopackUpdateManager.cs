using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using INPUT.Properties;
using Velopack.NuGet;
using Velopack;

namespace INPUT.Services;

/// <summary>
/// Velopack-backed application update manager.
/// The <see cref="UpdateManager"/> is resolved lazily through DI so that
/// it is never constructed when updates are disabled (dev builds).
/// </summary>
public class VelopackUpdateManager : INorderioUpdateManager
{
    private readonly IOptions<ReleaseChannelOptions> _Options;
    private readonly ILogger<VelopackUpdateManager> _Logger;
    private readonly Func<string, global::Velopack.UpdateManager> _ManagerFactory;

    /// <summary>
    /// Initializes a Velopack-backed updater that resolves an UpdateManager lazily when a channel URL is configured.
    /// </summary>
    public VelopackUpdateManager(
        IOptions<ReleaseChannelOptions> options,
        ILogger<VelopackUpdateManager> logger,
        Func<string, global::Velopack.UpdateManager> managerFactory)
    {
        _Options = options ?? throw new ArgumentNullException(nameof(options));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _ManagerFactory = managerFactory ?? throw new ArgumentNullException(nameof(managerFactory));
    }

    /// <summary>
    /// Returns the configured release channel URL string, or null if not set.
    /// </summary>
    private string? UpdateUrl => _Options.Value.ProductVersion?.AbsoluteUri;

    /// <summary>
    /// Checks for updates on the configured release channel without applying them.
    /// Creates the UpdateManager only when updates are enabled.
    /// </summary>
    public async Task<IApplicationUpdate?> CheckForUpdatesAsync()
    {
        // With no channel the factory is never called, so no UpdateManager is built.
        if (UpdateUrl == null)

            return null;

        var update_manager = _ManagerFactory(UpdateUrl);

        try
        {
            // An app that is not installed gets no update, even with a channel configured.
            if (update_manager == null || !update_manager.IsInstalled)

                return null;

            var update_info = await update_manager.CheckForUpdatesAsync().ConfigureAwait(false);

            // A result counts as an update only when a full target release exists. A null result
            // means no newer version.
            if (update_info?.TargetFullRelease is not null)

                return new VelopackApplicationUpdate(update_info);
        }
        catch (Exception ex)
        {
            // Failures are logged and swallowed, so callers see the same null as "no update
            // available".
            _Logger.LogInformation(ex, "Velopack update check failed (channel URL: {Url})", UpdateUrl);
        }

        return null;
    }

    /// <summary>
    /// Downloads the release files for a pending update without applying them.
    /// </summary>
    public async Task DownloadUpdateAsync(IApplicationUpdate updateToDownload, Action<int>? onProgress = null)
    {
        // Only updates produced by this class carry the UpdateInfo needed here. Other
        // implementations are rejected.
        if (updateToDownload is not VelopackApplicationUpdate velopack_update)

            throw new InvalidOperationException($"Invalid update type {updateToDownload.GetType().FullName}");

        // Relies on the update having come from CheckForUpdatesAsync, which only returns one when
        // a channel URL is set.
        await _ManagerFactory(UpdateUrl!)
            .DownloadUpdatesAsync(velopack_update.UpdateInfo, onProgress)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Applies a pending update and restarts.
    /// </summary>
    public void ApplyUpdateAndRestart(IApplicationUpdate update)
    {
        if (update is not VelopackApplicationUpdate velopack_update)

            throw new InvalidOperationException($"Invalid update type {update.GetType().FullName}");

        // Builds a fresh manager for the same channel URL, and the restart follows from the apply
        // call itself.
        _ManagerFactory(UpdateUrl!).ApplyUpdatesAndRestart(velopack_update.UpdateInfo!);
    }

    /// <summary>
    /// Represents an update that can be applied to the application using the Velopack update manager.
    /// </summary>
    /// <remarks>This class wraps the update information and provides version details for both
    /// the current and available releases. It is used together with Velopack's update management
    /// APIs to download and apply updates.</remarks>
    private class VelopackApplicationUpdate : IApplicationUpdate
    {
        //Initializes a new instance of the VelopackApplicationUpdate class using the specified update information.
        public VelopackApplicationUpdate(UpdateInfo updateInfo)
        {
            UpdateInfo = updateInfo;
            // BaseRelease can be null, and then CurrentVersion is null.
            CurrentVersion = ToVersion(updateInfo.BaseRelease?.Version);
            NewVersion = ToVersion(updateInfo.TargetFullRelease.Version);
        }

        /// <summary>
        /// Gets the update information associated with this update.
        /// </summary>
        public UpdateInfo UpdateInfo { get; }

        /// <summary>
        /// Gets the version of the currently installed application.
        /// </summary>
        public Version? CurrentVersion { get; }
        
        /// <summary>
        /// Gets the version of the new release.
        /// </summary>
        public Version NewVersion { get; }

        /// <summary>
        /// Tells nullable analysis that a non-null SemanticVersion yields a non-null Version, which
        /// lets NewVersion stay non-nullable.
        /// </summary>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(version))]
        private static Version? ToVersion(SemanticVersion? version)
        {
            if (version == null) return null;

            var semver = version.Release;

            if (semver is not { Length: > 0 } || !int.TryParse(version.Release, out var revision)) revision = 0;

            return new Version(version.Major, version.Minor, version.Patch, revision);
        }
    }
}
