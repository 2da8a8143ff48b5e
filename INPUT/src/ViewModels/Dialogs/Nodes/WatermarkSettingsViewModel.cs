/*
 * Dialog for choosing a watermark image, its opacity and its placement for a node. Browse fills
 * Watermark from a file picker. Confirming the dialog writes all three values into the writeable
 * LastWatermarkSettings options. Watermark is required and reports validation errors through
 * data-error notification.
 */
using System.ComponentModel.DataAnnotations;

using Norderio.Ffmpeg.Filters;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using static INPUT.ViewModels.Nodes.WatermarkNode;
using INPUT.ViewModels.Dialogs;

namespace INPUT.ViewModels.Dialogs.Nodes;

public partial class WatermarkSettingsViewModel : DialogViewModel, INodeDialogViewModel
{
    public WatermarkSettingsViewModel(IMessenger messenger, IDispatcher dispatcher, IDialogService dialogService, IWriteableOptions<LastWatermarkSettings> options) : base(messenger, dispatcher)
    {
        DialogService = dialogService;
        Options = options;
    }

    public INode? Node { get; set; }

    [Required]
    [ObservableProperty]
    [NotifyDataErrorInfo]
    private string _watermark = null!;

    [ObservableProperty]
    private double _alpha = 0.25;

    [ObservableProperty]
    private SubtitleAlignment _alignment = SubtitleAlignment.MiddleCenter;

    [RelayCommand]
    private void Browse()
    {
        // If the user cancels the picker, the method returns and the current path stays as it is.
        if (DialogService.GetFileFromUser(DialogData.ImageFiles) is not { } fileInfo)
        {
            return;
        }

        // A chosen file that no longer exists is ignored, so Watermark only takes the path of an
        // existing file.
        if (fileInfo is { Exists: true })
        {
            Watermark = fileInfo.FullName;
        }
    }

    protected override void OnAffirmative()
    {
        base.OnAffirmative();

        // The values saved here are the ones current when the dialog is confirmed; the base
        // handling runs before the update.
        Options.Update(x =>
        {
            x.FilePath = Watermark;
            x.Alpha = Alpha;
            x.Alignment = Alignment;
        });
    }

    private IDialogService DialogService { get; }
    private IWriteableOptions<LastWatermarkSettings> Options { get; }
}
