/*
 * An observable ignored-extension entry for the settings editor; the constructor sets its fields
 * directly, so no change notifications fire on creation.
 */
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using static INPUT.Properties.Resources;

namespace INPUT.ViewModels.Dialogs.SettingManager;

public partial class IgnoreExtension : ObservableObject
{
    [ObservableProperty]
    private string _Extension;

    [ObservableProperty]
    private bool _IsNew;

    public IgnoreExtension(string extension, bool isNew)
    {
        _Extension = extension;
        _IsNew = isNew;
    }
}
