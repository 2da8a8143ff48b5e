namespace INPUT.Views.Dialogs.OnScreenText;

/// <summary>
/// Resource keys the on-screen text templates share.
/// </summary>
internal static class AttachedMembers
{
    internal static class TextArea
    {
        /// <summary>
        /// Key of the CollectionViewSource that lists the installed common font families.
        /// </summary>
        public const string CommonSystemFontNames = "CommonSystemFontNames";
    }
}
