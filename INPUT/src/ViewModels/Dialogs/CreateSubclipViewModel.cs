/*
 * Backs the dialog that collects a new subclip's name, description, group, colour and metadata.
 * The constructor fills these from the subclip, the file list's groups, the last subclip folder
 * and the default colour setting, then validates everything so errors show at once. Metadata edits
 * trigger revalidation, and confirming closes the dialog only when no errors remain.
 */
#nullable disable
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.Services.Workflows;
using Microsoft.Extensions.Options;
using Color = Norderio.Ffmpeg.Models.Color;

namespace INPUT.ViewModels.Dialogs;

public partial class CreateSubclipViewModel : DialogViewModel
{
    [ObservableProperty]
    private string _Group;

    [ObservableProperty]
    private string _Description;

    [ObservableProperty]
    private string _Name;

    [ObservableProperty]
    private Color? _SubclipColor;

    /// <summary>
    /// Whether the subclip also gets an export group (set by the caller before the dialog opens).
    /// </summary>
    public bool CreateExportGroup { get; set; }

    [DisplayNameValid]
    public Metadata Metadata { get; }

    public IList<string> FileGroups { get; } = new ObservableCollection<string>();

    public CreateSubclipViewModel(Subclip subclip, Metadata metadata, IFileList fileList, IMessenger messenger, IOptions<GeneralAppSettings> settings, IOptionsMonitor<WorkflowOptions> workflowOptions, IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        ArgumentNullException.ThrowIfNull(subclip);
        ArgumentNullException.ThrowIfNull(fileList);

        // These go to the backing fields, so no change notification is raised during construction.
        _Name = subclip.Name;
        _Description = subclip.Description;
        FileGroups.AddRange(fileList.GetFileGroups());

        Metadata = metadata.Clone();
        // Revalidation is hooked to the object returned by Clone, not to the metadata the caller
        // passed in.
        Metadata.Updated += OnMetadataUpdated;

        Group = workflowOptions.CurrentValue.LastSubclipFolder;
        // The setting is parsed as a WPF colour string; the as-cast yields null instead of
        // throwing if the result is not a Color.
        SubclipColor = (System.Windows.Media.ColorConverter.ConvertFromString(settings.Value.DefaultSubclipColor) as System.Windows.Media.Color?).ToInputColor();

        ValidateAllProperties();
    }

    private void OnMetadataUpdated(object sender, ReadOnlyMemory<string> e)
    {
        ValidateProperty(Metadata, nameof(Metadata));
    }

    /// <summary>
    /// This rechecks HasErrors, so a call that bypasses the command's enabled state still cannot
    /// close the dialog with invalid input.
    /// </summary>
    protected override void OnAffirmative()
    {
        if (!HasErrors)
            base.OnAffirmative();
    }
}
