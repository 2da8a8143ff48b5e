/*
 * Holds four margins as a value record. The shortcut constructors repeat values, so (10, 20) gives
 * Left 10, Top 20, Right 10, Bottom 20.
 */
namespace INPUT.Pdf
{
    public record struct PdfMargin(float Left, float Top, float Right, float Bottom)
    {
        #region Constructors

        public PdfMargin(float constant) : this(constant, constant, constant, constant)
        {
        }

        public PdfMargin(float leftRight, float topBottom) : this(leftRight, topBottom, leftRight, topBottom)
        {
        }

        #endregion
    }
}
