/*
 * Takes an image given as a string and returns a string.
 */
namespace INPUT.Services;

public interface IPlayButtonOverlayService
{
    string AddPlayButtonOverlay(string image);
}
