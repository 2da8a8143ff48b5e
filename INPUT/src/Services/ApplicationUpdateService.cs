using System.Globalization;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.Services;

/// <summary>
/// A service responsible for checking for application updates and offering them to the user.
/// </summary>
public class ApplicationUpdateService : IApplicationUpdateService
{
    #region Dependencies

    private readonly IDialogService _DialogService;
    private readonly IInputWebService _WebService;
    private readonly IOptions<ReleaseChannelOptions> _Options;
    private readonly ILogger<ApplicationUpdateService> _Logger;
    private readonly ILocalizer _StringLocalizer;
    private readonly Func<ApplicationUpdateViewModel> _UpdateViewModel;
    private readonly INorderioUpdateManager _UpdateManager;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationUpdateService"/> class.
    /// </summary>
    /// <param name="dialogService">The service responsible for controlling and displaying dialogs.</param>
    /// <param name="stringLocalizer">The service providing localized strings.</param>
    /// <param name="inputWebService">The service providing functionality to communicate with the cloud service.</param>
    /// <param name="options">The provider for the updater options.</param>
    /// <param name="logger">The logger for writing diagnostic messages.</param>
    /// <param name="updateViewModel">The viewmodel for controlling and displaying application update actions.</param>
    /// <param name="updateManager">The service exposing and encapsulating functionality provided by VelopackApp.</param>
    /// <param name="messenger">The broker responsible for brokering messages.</param>
    /// <exception cref="ArgumentNullException">Thrown when any of the expected parameters are null.</exception>
    public ApplicationUpdateService(IDialogService dialogService, ILocalizer stringLocalizer, IInputWebService inputWebService, IOptions<ReleaseChannelOptions> options, ILogger<ApplicationUpdateService> logger, Func<ApplicationUpdateViewModel> updateViewModel, INorderioUpdateManager updateManager, IMessenger messenger)
    {
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _WebService = inputWebService ?? throw new ArgumentNullException(nameof(inputWebService));
        _Options = options ?? throw new ArgumentNullException(nameof(options));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _UpdateViewModel = updateViewModel ?? throw new ArgumentNullException(nameof(updateViewModel));
        _UpdateManager = updateManager ?? throw new ArgumentNullException(nameof(updateManager));

        messenger.RegisterAll(this);
    }

    /// <inheritdoc />
    public async Task<bool> CheckForUpdate(bool silent = true)
    {
        // A null result means no update was found; an update whose version is above the configured
        // ceiling is treated the same way.
        var availableUpdate = await _UpdateManager.CheckForUpdatesAsync().ConfigureAwait(false);
        if (availableUpdate is not null && IsLessThanMaxVersion(_Options.Value.MaxVersion, availableUpdate.NewVersion))
        {
            _Logger.LogInformation("New version discovered: {Version}, our version is: {CurrentVersion}", availableUpdate.NewVersion.ToDisplayString(), _Options.Value.ProductVersion);
            var currentVersionString = await _WebService.GetMinimumRequiredVersion().ConfigureAwait(false);

            // Despite its name, this holds the minimum required version; Version.Parse throws on a
            // malformed string, and the exception escapes this method.
            var currentVersion = System.Version.Parse(currentVersionString);
            var currentVersionIsKnown = availableUpdate.CurrentVersion is not null;
            // An unknown installed version never makes the update mandatory, so the user can still
            // decline it.
            var isRequredUpdate = currentVersionIsKnown && availableUpdate.CurrentVersion < currentVersion;

            // The factory supplies a new view model for each dialog.
            var viewModel = _UpdateViewModel();
            viewModel.Initialize(availableUpdate, isRequredUpdate);

            // The result reflects the dialog outcome, not whether an update exists.
            return await _DialogService.ShowDialog(viewModel).ConfigureAwait(false);
        }

        // An explicit check always gets feedback; a silent background check stays quiet when
        // nothing is offered.
        if (!silent)
        {
            await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_NoUpdatesAvailable_Title_Text), string.Format(CultureInfo.InvariantCulture, _StringLocalizer.GetString(LocalizationKey.ApplicationUpdate_Dialog_NoUpdatesAvailable_Message_Text), AssemblyEx.GetAssemblyVersion())).ConfigureAwait(false);
        }

        return false;
    }

    /// <summary>
    /// Determines if the provided pre-release version is less than the specified maximum release version.
    /// </summary>
    /// <remarks>
    /// Used to determine if we should skip a pre-release version before it is released or moves into the next release stage.
    /// </remarks>
    /// <param name="maximum">The maximum version to update to.</param>
    /// <param name="version">The version to check.</param>
    /// <returns>True if the version should continue to be displayed as an available update.</returns>
    internal static bool IsLessThanMaxVersion(string? maximum, Version version)
    {
        // With no ceiling configured, every version is allowed.
        if (maximum is null || string.IsNullOrWhiteSpace(maximum))
        {
            return true;
        }

        // Non-numeric parts are dropped and missing ones are filled with int.MaxValue, so "2.1"
        // becomes 2.1.2147483647.2147483647 and still admits every 2.1.x.y.
        maximum = string.Join('.',
            maximum.Split('.')
                .Select(static x => int.TryParse(x, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : (int?) null)
                .OfType<int>()
                // Have to take 4 components to support Version.
                .Concat(Enumerable.Repeat(int.MaxValue, 4)).Take(4));

        // The comparison is inclusive, so a version equal to the ceiling is still offered.
        return Version.Parse(maximum) >= version;
    }
}
