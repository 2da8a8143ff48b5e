/*
 * Progress item whose description text follows its progress state and is looked up through the
 * injected localizer. The base class takes the messenger and the cancellation manager. This class
 * adds only the localizer and the mapping from state to text.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using System;

namespace INPUT.ViewModels.FileList;

public class SaveFrameAnalysisJob : ProgressItem
{
    private ILocalizer StringLocalizer { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveFrameAnalysisJob"/> class.
    /// </summary>
    public SaveFrameAnalysisJob(ILocalizer stringLocalizer, IMessenger messenger, CancellationManager cancellation) : base(messenger, cancellation)
    {
        ILocalizer iLocalizer = stringLocalizer;

        // The localizer is required because Description calls it on every read; a null localizer
        // throws before construction finishes.
        if (stringLocalizer != null)
        {
            StringLocalizer = iLocalizer;
            return;
        }

        throw new ArgumentNullException(bvb.pvx(44355));
    }

    /// <inheritdoc />
    public override string Description
    {
        get
        {
            switch (State)
            {
                case ProgressState.Processing:
                    return StringLocalizer.GetString(LocalizationKey.FFProbe_XmlOutput_Generating);
                case ProgressState.Success:
                    return StringLocalizer.GetString(LocalizationKey.FFProbe_XmlOutput_Success);
                case ProgressState.Failure:
                    return StringLocalizer.GetString(LocalizationKey.FFProbe_XmlOutput_Failure);
                case ProgressState.Cancelled:
                    return StringLocalizer.GetString(LocalizationKey.FFProbe_XmlOutput_Cancelled);
                // States without their own case give an empty description instead of an error.
                default:
                    return string.Empty;
            }
        }
    }
}
