/*
 * Defines a deferrable message record carrying a file path.
 */
namespace INPUT.Views.Tabs
{
    public record CaptureVideoAnnotationsMessage(string FilePath) : INPUT.Lib.Messages.DeferrableMessage;
}
