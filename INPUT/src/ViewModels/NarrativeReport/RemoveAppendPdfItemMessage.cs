/*
 * Message record that carries one PDF node reference to its recipients.
 */
namespace INPUT.ViewModels.NarrativeReport;

public record RemoveAppendPdfItemMessage(PdfNodeReference PdfNodeReference);
