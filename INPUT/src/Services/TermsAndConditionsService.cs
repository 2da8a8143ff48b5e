/*
 * Decides from stored options whether the user still has to accept the terms dialog.
 * CheckTermsAndConditions skips the dialog when the stored accepted version equals CurrentVersion
 * and either a telemetry choice is recorded or the stored release version matches the current
 * release channel's display name. Otherwise it calls ShowTermsAndConditions, which shows the
 * dialog and writes the outcome back through the writeable options.
 */
using CommunityToolkit.Mvvm.Input;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;

namespace INPUT.Services
{
    public class TermsAndConditionsService : ITermsAndConditions
    {
        private readonly IWriteableOptions<Options> _Options;
        private readonly IDialogService _DialogService;
        private readonly IOptions<ReleaseChannelOptions> _ReleaseChannel;

        public TermsAndConditionsService(IWriteableOptions<Options> options, IDialogService dialogService,
            IOptions<ReleaseChannelOptions> releaseChannel)
        {
            _Options = options ?? throw new ArgumentNullException(nameof(options));
            _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _ReleaseChannel = releaseChannel ?? throw new ArgumentNullException(nameof(releaseChannel));
        }

        /// <summary>
        /// Raising this value makes every stored AcceptedTerms stale, so the next check shows the
        /// dialog again.
        /// </summary>
        public const int CurrentVersion = 3;

        public class Options
        {
            public const string SectionKey = "TermsAndConditions";

            public int AcceptedTerms { get; set; }
            public string? ReleaseVersion { get; set; }
            public string? RegionId { get; set; }
            public bool? TelemetryEnabled { get; set; }
        }

        public async Task<bool> CheckTermsAndConditions()
        {
            var _Opt = _Options.CurrentValue;
            if (_Opt != null)
            {
                // A recorded telemetry choice lets acceptance of the current version stand
                // whatever release channel is active.
                if (_Opt.TelemetryEnabled != null &&
                    _Opt.AcceptedTerms == CurrentVersion)
                    return true;
            }

            if (_Options.CurrentValue.ReleaseVersion == _ReleaseChannel.Value.Display &&
                _Options.CurrentValue.AcceptedTerms == CurrentVersion)
                return true;

            return await ShowTermsAndConditions().ConfigureAwait(false);
        }

        public async Task<bool> ShowTermsAndConditions()
        {
            // Check the dialog
            if (await _DialogService.ShowDialog<TermsAndConditionsViewModel>().ConfigureAwait(false))
            {
                // The release channel display name stored here is what the second check in
                // CheckTermsAndConditions compares against; TelemetryEnabled is left unchanged.
                _Options.Update(x =>
                {
                    x.AcceptedTerms = CurrentVersion;
                    x.ReleaseVersion = _ReleaseChannel.Value.Display;
                });
                return true;
            }
            else
            {
                // Storing -1 can never equal CurrentVersion, and clearing the telemetry choice
                // defeats the first check too, so both early returns fail and the dialog reappears
                // next time.
                _Options.Update(x =>
                {
                    x.TelemetryEnabled = null;
                    x.AcceptedTerms = -1;
                });
                return false;
            }
        }
    }
}
