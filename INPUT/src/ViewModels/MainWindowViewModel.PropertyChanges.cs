/*
 * Tracks project loading as a progress job and broadcasts main-view switches. Setting
 * IsProjectLoading to true creates a job through JobFactory, marks it Processing and keeps it in
 * _ProjectLoadJob. Setting it to false marks that stored job Success and drops it. A view change
 * pauses the interrogate tab's video player when leaving that tab, then sends the old and new
 * views over the messenger. A static handler detaches a window from its owner.
 */
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common;
using INPUT.Interfaces;
using INPUT.Licensing;
using INPUT.Lib.Messages;
using INPUT.Messages;
using INPUT.Projects;
using INPUT.ViewModels.Tabs;

namespace INPUT.ViewModels;

public sealed partial class MainWindowViewModel : ObservableRecipient, IRequestClose,
    IRecipient<LoadProjectMessage>,
    IRecipient<OpenMoreActionsMessage>,
    IRecipient<NewProjectMessage>,
    IRecipient<SaveProjectMessage>,
    IRecipient<InvalidOutputNodeMessage>,
    IRecipient<InvalidInputNodeForOutput>,
    IRecipient<LicenseUpdatedMessage>,
    IRecipient<RequestTabChangeMessage>,
    IRecipient<ProjectItemChangedMessage>,
    IRecipient<NarrativeReport.RequestReportMessage>,
    IRecipient<PreviewReportMessage>,
    IRecipient<InterrogatedFileRemovedMessage>,
    IRecipient<RequestInterrogateMessage>,
    IRecipient<DiskFullMessage>
{
    partial void OnIsProjectLoadingChanged(bool value)
    {
        if (value)
        {
            ProjectLoadJob job = JobFactory();

            job.State = ProgressState.Processing;

            _ProjectLoadJob = job;
        }
        else
        {
            // A false change with no job stored, such as an initial false, does nothing here.
            if (_ProjectLoadJob is not null)
            {
                _ProjectLoadJob.State = ProgressState.Success;
                _ProjectLoadJob = null;
            }
        }
    }

    partial void OnCurrentViewChanged(ObservableObject? oldValue, ObservableObject? newValue)
    {
        // Switching between two interrogate views leaves playback running.
        if (oldValue is InterrogateTabViewModel interrogate
            && newValue is not InterrogateTabViewModel)
        {
            interrogate.VideoPlayerViewModel.Pause();
        }

        // Invoke sends on the dispatcher thread and waits, so recipients finish before this method
        // returns.
        _Dispatcher.Invoke(() => Messenger.Send(new MainWindowViewChanged(oldValue, newValue)));
    }

    internal static void PopupDocumentWindowClosed(object sender, EventArgs args)
    {
        Window? window = sender as Window;
        if (window is not null)
        {
            // Unsubscribing from Activated makes the handler run only once for each subscription.
            window.Activated -= PopupDocumentWindowClosed;
            window.Owner = null;
        }
    }
}
