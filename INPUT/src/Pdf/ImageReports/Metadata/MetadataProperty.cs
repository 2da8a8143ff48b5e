/*
 * Lists metadata properties; None is explicitly zero, the default value.
 */
namespace INPUT.Pdf.ImageReports.Metadata;

internal enum MetadataProperty
{
    None = 0,
    ExhibitReference,
    ExhibitDescription
}
