/*
 * A progress item for generating the About document as a PDF. Its Description maps the current
 * progress state to a localized message for processing, success, failure or cancellation. Any
 * other state gives an empty string.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using System;
using System.Text;

namespace INPUT.ViewModels
{
    public class ExportAboutJob : ProgressItem
    {
        private ILocalizer StringLocalizer { get; }

        /// <summary>
        /// The caller supplies the cancellation manager, and a null localizer is rejected.
        /// </summary>
        public ExportAboutJob(ILocalizer stringLocalizer, IMessenger messenger, CancellationManager cancellation) : base(messenger, cancellation)
        {
            if (stringLocalizer == null)
            {
                throw new ArgumentNullException(nameof(stringLocalizer));
            }

            StringLocalizer = stringLocalizer;
        }

        public override string Description
        {
            get
            {
                ProgressState state = State;
                // State is read once into a local so the switch tests a single value.
                return state switch
                {
                    ProgressState.Processing => StringLocalizer
                        .GetString(LocalizationKey.About_Generating_Pdf_Processing),
                    ProgressState.Success =>
                        StringLocalizer.GetString(LocalizationKey.About_Generating_Pdf_Success),
                    ProgressState.Failure =>
                        StringLocalizer.GetString(LocalizationKey.About_Generating_Pdf_Failure),
                    ProgressState.Cancelled =>
                        StringLocalizer.GetString(LocalizationKey.About_Generating_Pdf_Cancelled),
                    _ => string.Empty,
                };
            }
        }
    }
}
