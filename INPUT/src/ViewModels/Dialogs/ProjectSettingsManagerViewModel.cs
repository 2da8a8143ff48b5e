/*
 * Dialog state for editing a project's name and choosing a time zone, which starts as the
 * machine's local zone.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;

namespace INPUT.ViewModels.Dialogs;

public partial class ProjectSettingsManagerViewModel(IMessenger messenger, IDispatcher dispatcher)
    : DialogViewModel(messenger, dispatcher)
{
    [ObservableProperty]
    private TimeZoneInfo _SelectedTimeZone = TimeZoneInfo.Local;

    [ObservableProperty]
    private string _ProjectName = string.Empty;

    /// <summary>
    /// Filled once per instance from the operating system's zone list.
    /// </summary>
    public IList<TimeZoneInfo> TimeZones { get; } = TimeZoneInfo.GetSystemTimeZones();
}
