/*
 * A progress item for an application update that carries its own CancellationManager. It records
 * whether the update is idle, downloading or applying.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using System;

namespace INPUT.ViewModels
{
    public partial class DownloadUpdateJob : ProgressItem
    {
        /// <summary>
        /// The generated CurrentUpdateState property also raises a change for Description, so the
        /// displayed text can follow the stage.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Description))]
        private UpdateState _CurrentUpdateState;

        public enum UpdateState
        {
            None,
            Download,
            Apply
        }

        private ILocalizer StringLocalizer { get; }

        public DownloadUpdateJob(ILocalizer stringLocalizer, IMessenger messenger) : base(messenger,
            new CancellationManager())
        {
            // A null localizer is rejected at construction.
            if (stringLocalizer == null)
            {
                throw new ArgumentNullException(nameof(stringLocalizer));
            }

            StringLocalizer = stringLocalizer;
        }
    }
}
