/*
 * Groups PDF elements into one list element, with an indentation that defaults to 8 and an Ordered
 * flag.
 */
using INPUT.Lib.Extensions;

namespace INPUT.Pdf
{
    public class PdfListElement : PdfElementBase
    {
        #region Fields

        private int _indentation = 8;
        /// <summary>
        /// Items exposes this list directly, so its contents stay mutable even though the property
        /// has no setter.
        /// </summary>
        private IList<PdfElementBase> _items = [];

        #endregion

        #region Constructors

        public PdfListElement()
        {
        }

        /// <summary>
        /// Forwards the params array to the enumerable constructor so both paths fill Items the
        /// same way.
        /// </summary>
        public PdfListElement(params PdfElementBase[] items) : this(items.AsEnumerable())
        {
        }

        public PdfListElement(IEnumerable<PdfElementBase> items)
        {
            // IList has no built-in AddRange, so this call relies on an extension method.
            Items.AddRange(items);
        }

        #endregion

        #region Properties

        public int Indentation
        {
            get => _indentation;
            init => _indentation = value;
        }

        public IList<PdfElementBase> Items
        {
            get => _items;
        }

        public bool Ordered { get; init; }

        #endregion
    }
}
