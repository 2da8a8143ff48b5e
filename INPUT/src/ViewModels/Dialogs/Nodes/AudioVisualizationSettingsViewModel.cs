/*
 * Holds the settings for an audio visualization dialog: width and height as text validated as
 * integers, a single-image flag, and the chosen visualization style. The style list starts with
 * one spectrum and one waves instance. Until a style is set, the selection reads as the first list
 * entry.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Lib.NodeData.Audio;
using INPUT.Properties;

namespace INPUT.ViewModels.Dialogs.Nodes;

public partial class AudioVisualizationSettingsViewModel : DialogViewModel
{
    AudioVisualizationBase? _Visualization;
    [ObservableProperty]
    [NotifyDataErrorInfo]
    [IntegerValidation]
    [Display(Name = nameof(Resources.SizeSetting_Width_Text), ResourceType = typeof(Resources))]
    string _Width;
    [ObservableProperty]
    [NotifyDataErrorInfo]
    [IntegerValidation]
    [Display(Name = nameof(Resources.SizeSetting_Height_Text), ResourceType = typeof(Resources))]
    string _Height;
    [ObservableProperty]
    bool _AsSingleImage;

    public AudioVisualizationBase Visualization
    {
        get => _Visualization ?? Visualizations[0];
        // Setting a visualization also puts it into the list in place of the entry with the same
        // runtime type, so each type keeps one instance. A null value or an unlisted type changes
        // only the selection, and null makes the getter fall back to the first entry.
        set => SetProperty(_Visualization,
                           value,
                           n =>
                           {
                               for (int i = 0; i < Visualizations.Count; i++)
                               {
                                   if (Visualizations[i].GetType() == n?.GetType())
                                   {
                                       Visualizations[i] = n;
                                       break;
                                   }
                               }

                               _Visualization = n;
                           },
                           nameof(Visualization));
    }

    public IList<AudioVisualizationBase> Visualizations { get; }
        = new ObservableCollection<AudioVisualizationBase>
        {
            new AudioSpectrumVisualization(),
            new AudioWavesVisualization(),
        };

    public AudioVisualizationSettingsViewModel(IMessenger messenger, IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
    }
}
