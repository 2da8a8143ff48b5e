/*
 * Decides whether workflow actions may run. When they are disabled, it first shows the
 * unlicensed-feature message for workflows and then reads the disabled flag again to get the
 * result.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Common.Licensing;
using INPUT.Messages;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Tabs;

public partial class WorkflowTabViewModel : ObservableRecipient, IDiagramDataSource, IRecipient<WorkflowsLoadedMessage>, IRecipient<DuplicateNodeMessage>, IRecipient<ProjectLoadedMessage>, IRecipient<LoadWorkflowMessage>, IRecipient<WorkflowPathsDroppedMessage>, IRecipient<InputRemovedMessage>, IRecipient<SaveAsWorkflowMessage>
{
    private async Task<bool> WorkflowActionsAreEnabled()
    {
        // When the flag is clear, the method returns true at once and shows no message.
        if (!AreWorkflowActionsDisabled)
            return true;
        await _FeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature.Workflows);
        // The flag is read again after the awaited message, so any change to it made during that
        // await decides the result; if it is still set, the result is false.
        return !AreWorkflowActionsDisabled;
    }
}
