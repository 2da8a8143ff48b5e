/*
 * Holds image bytes for a PDF element, either set through the init property or read whole from a
 * file by the second constructor.
 */
using System.IO;

namespace INPUT.Pdf
{
    public class PdfImage : PdfElementBase
    {
        #region Constructors

        public PdfImage()
        {
        }

        public PdfImage(System.IO.FileInfo file)
        {
            // Rejects a null file before any disk read is attempted.
            ArgumentNullException.ThrowIfNull(file);
            Bitmap = File.ReadAllBytes(file.FullName);
        }

        #endregion

        #region Properties

        public ReadOnlyMemory<byte> Bitmap { get; init; }

        #endregion
    }
}
