/*
 * Represents an evidence import job as a progress item; it only adds a localized description and
 * passes the messenger to the base class.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Properties;

namespace INPUT.ViewModels.Cases
{
    public class ImportEvidenceJob : ProgressItem
    {
        private ILocalizer localizer;

        public ImportEvidenceJob(ILocalizer localizer, IMessenger messenger)
            : base(messenger)
        {
            this.localizer = localizer;
        }

        public override string Description => localizer.GetString(LocalizationKey.ImportEvidenceJob_Description);
    }
}
