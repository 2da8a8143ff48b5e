/*
 * Edits a file group input node in a settings dialog. When the bound node changes, its name,
 * codec, offset and map settings are copied into observable fields; on the affirmative action they
 * are written back to that node before the base class handling runs. The offset travels as text,
 * formatted from the node metadata and parsed back on confirm. A calculator dialog can replace
 * that text. The map view model is built once from the factory and used for both loading and
 * applying.
 */
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.Utilities;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Dialogs;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace INPUT.ViewModels.Dialogs.Settings;

public partial class FileGroupNodeSettingsViewModel(IServiceProvider serviceProvider, Func<MapViewModel> mapViewModelFactory, IDialogService dialogService, ILocalizer stringLocalizer, IFeatureToggle featureToggle, ITimeZoneProvider timeZoneProvider, IMessenger messenger, IDispatcher dispatcher) : NodeDialogSettingsViewModel<FileGroupInputNode>(stringLocalizer, featureToggle, messenger, dispatcher)
{
    [ObservableProperty]
    private GroupInputCodec _GroupInputCodec;
    [ObservableProperty]
    [DisplayNameValid]
    private string _Name;
    [ObservableProperty]
    private string _OffsetString;
    [ObservableProperty]
    private bool _SetFrameStartTimeFromFileName;
    [ObservableProperty]
    private NodeSettingsTab _Selected;

    private IServiceProvider ServiceProvider { get; } = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
    private IDialogService DialogService { get; } = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
    private ITimeZoneProvider TimeZoneProvider { get; } = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));

    /// <summary>
    /// The factory runs once at construction, so one map view model serves every node this dialog
    /// is given.
    /// </summary>
    public MapViewModel MapViewModel { get; } = mapViewModelFactory is null ? throw new ArgumentNullException(nameof(mapViewModelFactory)) : mapViewModelFactory();

    protected override async Task NodeChanged(FileGroupInputNode value)
    {
        await base.NodeChanged(value);
        // A null node resets the codec to Auto but leaves name, offset text and map settings at
        // their prior values.
        if (value is not null)
        {
            Name = value.Name;
            var metadata = value.NodeMetadata;
            GroupInputCodec = value.GroupInputCodec;
            // Without metadata the offset text is left as it was and may still hold a previous
            // node's value. When the metadata yields no offset, TimeSpan.Zero is formatted
            // instead.
            if (metadata is not null)
            {
                // Find offset from the metadata
                OffsetString = metadata.GetDateTimeOffset(TimeZoneProvider.Current).GetValueOrDefault(TimeSpan.Zero).ToDayHourMonthSecondsMillisecondsString();
            }
            await MapViewModel.LoadFromNode(value);
        }
        else
        {
            GroupInputCodec = GroupInputCodec.Auto;
        }
    }

    protected override void OnAffirmative()
    {
        FileGroupInputNode node = Node;
        if (node is not null)
        {
            if (Name is String name)
            {
                node.Name = name;
            }
            node.GroupInputCodec = GroupInputCodec;
            // Text that does not parse leaves the node's OffsetTime unchanged rather than failing
            // the dialog.
            if (OffsetString is string offsetString && offsetString.TryParseExactDayHourMonthSecondsMilliseconds(out var time))
            {
                node.OffsetTime = time;
            }
            if (SetFrameStartTimeFromFileName)
            {
                foreach (BaseFileInputNode file in node.Files(true))
                {
                    // Files whose path yields no date keep their existing FileDateTime.
                    if (FileNameDateTimeParser.TryParse(file.FilePath) is DateTime fileNameDateTime)
                    {
                        file.FileDateTime = fileNameDateTime;
                    }
                }
            }

            // Map settings are written only after the other fields, so the node is fully updated
            // before base.OnAffirmative runs.
            MapViewModel.ApplyToNode(node);
        }
        base.OnAffirmative();
    }

    [RelayCommand]
    private async Task OnShowDateTimeOffsetCalculatorDialog()
    {
        ResultDialog<string> vm = ActivatorUtilities.CreateInstance<DateTimeOffsetCalculatorDialogViewModel>(ServiceProvider);
        // An empty string is passed when no offset text exists, so the calculator never starts
        // from null.
        vm.Result = OffsetString ?? "";
        // Only a true result copies the calculator's text back; cancelling keeps the current
        // offset text.
        if (await DialogService.ShowDialog(vm).ConfigureAwait(false))
        {
            OffsetString = vm.Result;
        }
    }
}
