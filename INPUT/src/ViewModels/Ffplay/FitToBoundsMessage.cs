/*
 * Message record that carries the video player view model it concerns.
 */
namespace INPUT.ViewModels.Ffplay;

internal record FitToBoundsMessage(VideoPlayerViewModel ViewModel);
