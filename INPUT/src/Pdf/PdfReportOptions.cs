namespace INPUT.Pdf
{
    /// <summary>
    /// Options bound from the configuration section named by SectionKey.
    /// </summary>
    public class PdfReportOptions
    {
        /// <summary>
        /// Name of the configuration section these options are read from.
        /// </summary>
        public const string SectionKey = $"PdfReports";

        /// <summary>
        /// Gets or sets the signature text or path to signature HTML.
        /// </summary>
        public string? Signature { get; set; }
    }
}
