namespace INPUT.Lib.Cellebrite;

// We put constants in a separate class to make it easy to copy/replace across all files
internal static class CellebriteConstants
{
    /// <summary>
    /// These values are written into exported reports, so changing one changes every report
    /// produced.
    /// </summary>
    public const string ReportVersion = "5.6";
    public const string UfdrId = "From jalleTix";
    public const string UfdrName = "IA";
    public const string SystemTypeString = "System.String";
    public const string IsRelatedDefault = "False";
}
