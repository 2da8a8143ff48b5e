namespace INPUT;

/// <summary>
/// Messages of the app's own exceptions (the string resources are not part of the source).
/// </summary>
internal static class Strings
{
    public static string Error_ProcessingCouldNotProceed => "Image processing could not proceed.";

    public static string Error_ChannelsFour => "The image must have four channels.";

    public static string CaseItemsListViewModel_InvalidMediaDirectory_Exception => "The media download folder is not valid.";
}
