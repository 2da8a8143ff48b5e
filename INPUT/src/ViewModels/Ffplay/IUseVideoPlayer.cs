/*
 * Lets a component be given an IVideoPlayer instance to work with.
 */
namespace INPUT.ViewModels.Ffplay;

public interface IUseVideoPlayer
{
    void RegisterVideoPlayer(IVideoPlayer player);
}
