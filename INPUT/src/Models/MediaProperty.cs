/*
 * An observable media item whose title raises change notifications and whose program name does
 * not.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.Models;
internal partial class MediaProperty : ObservableObject
{
    public string ProgramName { get; set; }
    [ObservableProperty]
    private string _Title;
}
