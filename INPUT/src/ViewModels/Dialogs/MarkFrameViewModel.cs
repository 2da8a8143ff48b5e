/*
 * Backs a dialog for marking a frame, where the user picks a file group, a marker colour and
 * metadata. The constructor seeds the group from the last marker folder in the workflow options,
 * the colour from the default in the general settings, and the group list from the file list, then
 * validates at once. Edits go to the result of cloning the supplied metadata, and its updates
 * trigger revalidation. Confirmation is refused while errors remain.
 */
using Norderio.Ffmpeg.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.Services.Workflows;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace INPUT.ViewModels.Dialogs;

public partial class MarkFrameViewModel : DialogViewModel
{
    [DisplayNameValid]
    public Metadata Metadata { get; }

    public IList<string> FileGroups { get; } = new ObservableCollection<string>();

    [ObservableProperty]
    private string _Group;

    [ObservableProperty]
    private Norderio.Ffmpeg.Models.Color? _MarkerColor;

    public MarkFrameViewModel(Metadata metadata, IFileList fileList, IMessenger messenger, IOptions<GeneralAppSettings> settings, IOptionsMonitor<WorkflowOptions> workflowOptions, IDispatcher dispatcher) : base(messenger, dispatcher)
    {
        ArgumentNullException.ThrowIfNull(fileList);
        this.Group = workflowOptions.CurrentValue.LastMarkerFolder;
        // The setting is parsed as a WPF colour string, and a result that is not a Color passes
        // null to ToInputColor.
        this.MarkerColor = (ColorConverter.ConvertFromString(settings.Value.DefaultMarkerColor) as System.Windows.Media.Color?).ToInputColor();
        this.FileGroups.AddRange(fileList.GetFileGroups());
        this.Metadata = metadata.Clone();
        this.Metadata.Updated += OnMetadataUpdated;
        this.ValidateAllProperties();
    }

    private void OnMetadataUpdated(object sender, ReadOnlyMemory<string> eventArgs)
    {
        this.ValidateProperty(this.Metadata, nameof(this.Metadata));
    }

    protected override void OnAffirmative()
    {
        if (!this.HasErrors)
        {
            base.OnAffirmative();
        }
    }
}
