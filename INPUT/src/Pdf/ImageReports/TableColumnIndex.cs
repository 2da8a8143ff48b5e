namespace INPUT.Pdf.ImageReports;

/// <summary>
///     The two columns of the case information table: labels first, then values.
/// </summary>
internal enum TableColumnIndex
{
    Labels,
    Values,
}
