/*
 * Immutable value holding a margin and header text, each settable only during initialization.
 */
namespace INPUT.Pdf;

public readonly record struct PdfDocumentConfiguration
{
    /// <summary>
    /// This declared constructor lets the property defaults run; default(...) skips them.
    /// </summary>
    public PdfDocumentConfiguration()
    {
    }

    public PdfMargin Margin
    {
        get;
        init;
    } = new(32.0f, 24.0f, 32.0f, 64.0f);
    
    public string Header 
    { 
        get;
        init;
    } = string.Empty;
}
