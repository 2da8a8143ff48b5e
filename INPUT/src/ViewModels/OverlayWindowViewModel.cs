/*
 * View model for an overlay window that steps through a sequence of OpenCV images and shifts the
 * overlay by single pixels. FrameNumber maps absolute frame numbers, counted from StartFrame, onto
 * positions in ImageCollection and assigns the matching image to CurrentImage. CurrentImage
 * disposes the Mat it replaces and announces the new ImageSize. After each frame change the
 * next/previous commands re-check whether they can run. The move commands change Left or Top
 * unless IsLocked is set.
 */
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Models;
using INPUT.Lib.Extensions;
using OpenCvSharp;
using INPUT.Services.Media;

namespace INPUT.ViewModels;

internal partial class OverlayWindowViewModel : ObservableObject
{
    private int? _FrameNumber;

    public int FrameNumber
    {
        // Until a frame is first set, the getter reports StartFrame and stores it.
        get => _FrameNumber ??= StartFrame;
        set
        {
            // Keeps the value inside the loaded range: with StartFrame 10 and 5 images, EndFrame
            // is 15, so 20 becomes 14 and 3 becomes 10.
            value = value.Clamp(StartFrame, System.Math.Max(StartFrame, EndFrame - 1));
            if (SetProperty(ref _FrameNumber, value))
            {
                CurrentImage = ImageCollection[value - StartFrame];
                NextImageCommand.NotifyCanExecuteChanged();
                PreviousImageCommand.NotifyCanExecuteChanged();
            }
        }
    }

    [ObservableProperty]
    private bool _IsBusy = false;

    [ObservableProperty]
    private double _Opacity = 1;

    private Mat? _CurrentImage;

    public Mat? CurrentImage
    {
        // Before any image is assigned, this falls back to the first image without storing it.
        get => _CurrentImage ?? ImageCollection switch
        {
            { Count: > 0 } images => images[0],
            _ => null
        };
        set
        {
            var previousImage = _CurrentImage;
            if (SetProperty(ref _CurrentImage, value)) 
            {
                if (previousImage is not null) previousImage.Dispose();
                // ImageSize is computed from CurrentImage, so its change is raised here.
                OnPropertyChanged(nameof(ImageSize));
            }
        }
    }

    public System.Windows.Size ImageSize
    {
        get => CurrentImage is not { } image
            ? default
            : new(image.Width, image.Height);
    }

    [ObservableProperty]
    private int _Left = 0;

    [ObservableProperty]
    private int _Top = 0;

    public int StartFrame { get; init; } = 0;

    public int EndFrame => StartFrame + TotalImages;

    public int TotalImages => ImageCollection.Count;

    public RelayCommand NextImageCommand { get; }
    public RelayCommand PreviousImageCommand { get; }

    public MatCollection ImageCollection { get; init; } = MatCollection.Empty;

    public OverlayWindowViewModel()
    {
        NextImageCommand = new(OnNextImage, CanNextImage);
        PreviousImageCommand = new(OnPreviousImage, CanPreviousImage);
    }

    private bool CanPreviousImage() => FrameNumber > StartFrame;

    private void OnPreviousImage() => FrameNumber--;

    /// <summary>
    /// The last valid frame is EndFrame - 1, which matches the upper bound of the clamp in
    /// FrameNumber.
    /// </summary>
    private bool CanNextImage() => FrameNumber < EndFrame - 1;

    private void OnNextImage() => FrameNumber++;

    [ObservableProperty]
    private bool _IsLocked = false;

    /// <summary>
    /// Each move command changes its coordinate by one and does nothing while IsLocked is true.
    /// </summary>
    [RelayCommand]
    private void MoveDown()
    {
        if (!IsLocked)
            Top += 1;
    }

    [RelayCommand]
    private void MoveRight()
    {
        if (!IsLocked)
            Left += 1;
    }

    [RelayCommand]
    private void MoveLeft()
    {
        if (!IsLocked)
            Left -= 1;
    }

    [RelayCommand]
    private void MoveUp()
    {
        if (!IsLocked)
            Top -= 1;
    }
}
