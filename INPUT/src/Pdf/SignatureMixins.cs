/*
 * Extension methods for signature strings. Text that begins with an RTF header is treated as RTF,
 * and any other text is inserted as plain text into a new RTF document. A signature counts as
 * empty when its imported RTF has no images and exports no text.
 */
using System.Windows;

using Telerik.Windows.Documents.Flow.FormatProviders.Rtf;
using Telerik.Windows.Documents.Flow.FormatProviders.Txt;
using Telerik.Windows.Documents.Flow.Model;
using Telerik.Windows.Documents.Flow.Model.Editing;

namespace INPUT.Pdf
{
    public static class SignatureMixins
    {
        public static bool IsRtf(this string? signature)
            => signature is not null && signature.StartsWith(@"{\rtf1", StringComparison.Ordinal);

        public static string? ToRtf(this string? signature)
        {
            if (IsRtf(signature))
                return signature;

            var provider = new RtfFormatProvider();
            var editor = new RadFlowDocumentEditor(new()); 
            // Null or empty input skips the insertion, so an empty document is exported.
            if (!string.IsNullOrEmpty(signature))
                editor.InsertText(signature);

            return provider.Export(editor.Document);
        }

        public static bool IsEmptySignature(this string? signature)
        {
            if (string.IsNullOrEmpty(signature))
                return true;

            var raw = signature.ToRtf();
            var provider = new RtfFormatProvider();

            var doc = provider.Import(raw);

            // Any inline image makes the signature non-empty, even when it has no text.
            if (doc.Sections.Any(x => x.Blocks.Any(b => b.EnumerateChildrenOfType<Telerik.Windows.Documents.Flow.Model.Shapes.ImageInline>().Any())))
                return false;

            var txt = new TxtFormatProvider().Export(doc);

            return string.IsNullOrEmpty(txt);
        }
    }
}
