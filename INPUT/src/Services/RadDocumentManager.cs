using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using INPUT.Controls.TelerikExtensions;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Models;
using INPUT.ViewModels.Tabs.Tools;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.UI;
using Unit = Telerik.Windows.Documents.Model.Unit;

namespace INPUT.Services
{
    /// <inheritdoc />
    public partial class RadDocumentManager : IRadDocumentManager
    {
        /// <inheritdoc />
        public RadDocumentManager()
            : this(null, null, null) { }

        #region Fields

        /// <summary>
        ///     Previous paragraphs <see cref="Span" /> collection
        /// </summary>
        private readonly HashSet<Span> _PreviousParagraphs = [];

        /// <summary>
        ///     Dictionary of previous paragraph text values and their positions <br />
        /// </summary>
        /// <see href="ReAnchorShapesAndConnections" />
        private readonly Dictionary<string, RectangleF> _SpanLocationDictionary = [];

        private readonly System.Threading.Lock _SpanLocationDictionaryLock = new();
        private bool _FirstLoad = true;

        /// <summary>
        /// Gap between laid-out pages used when computing the diagram height.
        /// </summary>
        private const float RadDocumentPageSpacing = 0f;

        /// <summary>
        ///     Holds a collection of <see cref="ShapeAnchorInformation" />
        /// </summary>
        private List<ShapeAnchorInformation> AllShapeInfos { get; } = [];

        private List<ConnectionAnchorInformation> AllConnectionInfos { get; } = [];

        #endregion

        #region Constructor & Destructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="RadDocumentManager" /> class <br />
        /// </summary>
        /// <remarks>The constructor is just to initialize the necessary items outside the ViewModel.</remarks>
        /// <param name="editor"><see cref="IRadRichTextBox" /> object to be manipulated </param>
        /// <param name="diagram">
        ///     <see cref="IRadDiagram" />
        ///     object to be manipulated
        /// </param>
        public RadDocumentManager(IRadRichTextBox editor, IRadDiagram diagram, IRadDiagram drawingDiagram)
        {
            Editor = editor;
            Diagram = diagram;
            DrawingDiagram = drawingDiagram;
            // Subscribers cannot have attached before the constructor returns, so this invocation
            // reaches no handlers from outside.
            OnInitializeComplete?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Event Handler

        /// <summary>
        ///     <see cref="RadDocumentManager" /> initialization complete <br />
        ///     Use <see cref="IRadDocumentManager" /> to access properties and methods
        /// </summary>
        public event EventHandler OnInitializeComplete;

        #endregion

        #region Properties

        /// <summary>
        ///     Instance of <see cref="IRadRichTextBox" />
        /// </summary>
        private IRadRichTextBox Editor { get; }

        /// <summary>
        ///     Instance of <see cref="IRadDiagram" />
        /// </summary>
        private IRadDiagram Diagram { get; }

        /// <summary>
        ///     Instance of <see cref="IRadDiagram" /> used for drawing on the diagram (like highlights)
        /// </summary>
        private IRadDiagram DrawingDiagram { get; }

        /// <summary>
        ///     Gets a collection of <see cref="Span" />
        /// </summary>
        private IOrderedEnumerable<Span> FormattingSymbolLayoutBoxParagraphSpansOrderedByTop
            => this.Editor?.Document.EnumerateChildrenOfType<Span>()
                ?.Where(x => x.LastLayoutBox.GetType() == typeof(FormattingSymbolLayoutBox)
                             && ((FormattingSymbolLayoutBox)x.LastLayoutBox).IsParagraphEnd)
                .ToList()
                .OrderBy(y => y.FirstLayoutBox.BoundingRectangle.Top);

        /// <summary>
        ///     Gets a collection of selected <see cref="RadDiagramShape" />
        /// </summary>
        private IEnumerable<RadDiagramShape> SelectedDiagramShapes =>
            this.Diagram is not null ? this.Diagram.SelectedItems.OfType<RadDiagramShape>() : Array.Empty<RadDiagramShape>();

        /// <inheritdoc />
        public IEnumerable<Span> AllParagraphs
        {
            get
            {
                // Only spans whose last layout box is a paragraph-end formatting symbol are kept,
                // so each paragraph is represented by one span; a null editor yields an empty
                // sequence, never null.
                IEnumerable<Span> spans = this.Editor?.Document.EnumerateChildrenOfType<Span>()
                                               ?.Where(x => x.LastLayoutBox is FormattingSymbolLayoutBox currentScreen
                                                        && currentScreen.IsParagraphEnd).ToList();

                // The first read seeds the previous-paragraph set and re-anchors shapes once;
                // later reads only return the current paragraph-end spans without touching that
                // set.
                if (this._FirstLoad)
                {
                    this._FirstLoad = false;
                    this._PreviousParagraphs.AddRange(spans ?? Array.Empty<Span>());
                    ReAnchorShapesAndConnections();
                }

                return spans ?? Array.Empty<Span>();
            }
        }

        /// <inheritdoc />
        public IEnumerable<IGrouping<IGroup, IDiagramItem>> DiagramGroups => Diagram is not null
                                                                                 ? Diagram.DiagramItems().GroupBy(x => x.ParentGroup)
                                                                                 : Array.Empty<IGrouping<IGroup, IDiagramItem>>();

        /// <inheritdoc />
        public bool DiagramHasItems => Diagram?.DiagramItems().Any() ?? false;

        /// <summary>
        ///     Gets current <see cref="Editor" /> <see cref="FontWeight" />
        /// </summary>
        private FontWeight EditorCurrentFontWeight =>
            (this.Editor as IDocumentEditorPresenterContainer)?.CurrentEditingStyle.SpanProperties.FontWeight ?? FontWeights.Normal;

        /// <summary>
        ///     Gets current <see cref="Editor" /> <seealso cref="FontStyle" />
        /// </summary>
        private FontStyle EditorCurrentFontStyle => (this.Editor as IDocumentEditorPresenterContainer)?.CurrentEditingStyle.SpanProperties.FontStyle
                                                    ?? FontStyles.Normal;

        /// <inheritdoc />
        public int PageCount {
            get {
                if (this.Editor is not
                    {
                        // The page count is taken from the last section layout box's page number,
                        // so it depends on layout having run; before that, or without an editor,
                        // it is 0.
                        Document: { DocumentLayoutBox: { ChildLayoutBoxes: { Last: SectionLayoutBox currentSection } } }
                    })
                {
                    return 0;
                }

                return currentSection.PageNumber;
            }
        }

        /// <inheritdoc />
        public double SectionDefaultPageSizeHeight => this.Editor?.Document.SectionDefaultPageSize.Height ?? 0;

        /// <inheritdoc />
        public double DiagramTopMargin => this.Diagram?.Margin.Top ?? 0;

        /// <inheritdoc />
        public double CurrentFontSize => Math.Round(Unit.DipToPoint((this.Editor as IDocumentEditorPresenterContainer)?.CurrentEditingStyle.SpanProperties.FontSize ?? 0));

        /// <inheritdoc />
        public RadDiagramItem SelectedDiagramItem => this.Diagram?.SelectedItem as RadDiagramItem;

        /// <inheritdoc />
        public (double Height, double Width) DiagramDimensions {
            get {
                int pageCount = this.PageCount;

                (float Height, double Width) dimensions = this.Editor switch
                {
                    null => default,
                {
                    Document: { } document
                } => (document.DesiredSize.Height + RadDocumentPageSpacing * (pageCount - 1), document.SectionDefaultPageSize.Width),
                    _ => default
                };

                return (dimensions.Height, dimensions.Width);
            }
        }

        /// <inheritdoc />
        public float DocumentDesiredSizePageHeight {
            get {
                if (this.Editor is not null)
                {
                    // Height per page assumes pages of equal height; PageCount is 0 when the
                    // layout has no trailing section, giving a float division by zero (infinity or
                    // NaN), not an exception.
                    var height = this.Editor.Document.DesiredSize.Height / this.PageCount;

                    return height;
                }

                return 0f;
            }
        }

        /// <inheritdoc />
        public float DocumentDesiredSizePageWidth {
            get {
                if (this.Editor is not null)
                {
                    return this.Editor.Document.DesiredSize.Width;
                }

                return 0f;
            }
        }

        /// <inheritdoc />
        public ShapeCollection DiagramShapes => this.Diagram is IGraph diagramItem ? diagramItem.Shapes : null;

        /// <inheritdoc />
        public PointF? CaretLocation => (this.Editor?.Document.CaretPosition.Location);

        /// <inheritdoc />
        public RadDocument Document => this.Editor?.Document;

        /// <inheritdoc />
        public IInputElement DiagramElement => Diagram;

        /// <inheritdoc />
        public bool CanAddNewPage => this.Editor?.Document is not null;

        /// <inheritdoc />
        public bool IsMultipleItemsSelected {
            get {

                // Items are grouped by parent group; ungrouped items all fall into a single
                // null-keyed group.
                var groups = this.Diagram?.SelectedItems.GroupBy(
                    x => ((IDiagramItem)x).ParentGroup
                ) ?? Array.Empty<IGrouping<IGroup, object>>();

                if (this.Diagram?.SelectedItems.Count() > 1)
                {
                    // More than one selected item with at least one ungrouped counts as a multiple
                    // selection even if the group count alone is 1, such as two loose shapes.
                    if (this.Diagram.SelectedItems.Any(x => x is IDiagramItem { ParentGroup: null }))
                    {
                        return true;
                    }
                }

                // Otherwise a selection spanning two or more groups counts as multiple.
                return groups.Count() > 1;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Deletes the content of a specific page from both diagrams and the editor.
        /// </summary>
        /// <param name="page">The 1-based page number to delete.</param>
        public void DeletePage(int page) {
            // Clear shapes from both diagrams for this page
            DeleteShapes(Diagram, page - 1);
            DeleteShapes(DrawingDiagram, page - 1);

            // If we have an editor with multiple pages, select and delete the text on that page
            if (Editor is null) {
                // The diagrams are cleared before this check, so a missing editor still removes
                // the page's shapes.
                return;
            }

            // With a single page the whole document is replaced instead of selecting a range,
            // since there is no other page to bound the selection.
            if (PageCount == 1) {
                // Only one page — just clear the document
                Editor.Document = new RadDocument();
                return;
            }

            if (Editor?.Document is not null) {
                using var startPosition = new DocumentPosition(Editor.Document);
                using var endPosition = new DocumentPosition(Editor.Document);

                // Page numbers here are 1-based, matching the parameter, while the diagram helpers
                // above receive page - 1 as a 0-based index.
                startPosition.MoveToPage(page);
                startPosition.MoveToCurrentLineStart();

                if (PageCount == page) {
                    // Last page — select from page start to document end
                    endPosition.MoveToDocumentEnd();
                } else {
                    // Select from page start to the start of the next page
                    endPosition.MoveToPage(page + 1);
                    // Stepping back from the next page's start keeps the selection inside the
                    // requested page, so the first line of the following page is not deleted.
                    endPosition.MoveToLastPositionOnPreviousPage();
                }

                Editor.Document.Selection.SetSelectionStart(startPosition);
                Editor.Document.Selection.AddSelectionEnd(endPosition);
            }

            // Deleting once backward and once forward removes the selected range and then any
            // character left at the join.
            bool wasLastPage = PageCount == page;
            Editor?.Delete(true);
            Editor?.Delete(false);

            // If this was the last page, handle document cleanup
            if (wasLastPage) {
                Editor?.Delete(true);
            }
        }

        /// <summary>
        /// Removes the shapes and connections whose top lies on the zero-based page.
        /// </summary>
        private void DeleteShapes(IRadDiagram? diagram, int pageIndex) {
            if (diagram is null) {
                return;
            }

            var top = pageIndex * SectionDefaultPageSizeHeight;
            var bottom = top + SectionDefaultPageSizeHeight;
            foreach (var item in diagram.DiagramItems().Where(x => x.Bounds.Top >= top && x.Bounds.Top < bottom).ToList()) {
                diagram.Items.Remove(item);
            }
        }

        /// <summary>
        /// Clears all shapes and connections from both diagrams.
        /// </summary>
        public void ClearDiagramItems() {
            // Both diagrams are cleared on the editor thread because their item collections belong
            // to UI controls.
            InvokeOnEditorThread(() => {
                Diagram?.Items.Clear();
                DrawingDiagram?.Items.Clear();
            });
        }

        /// <summary>
        /// Clears any selected content in the editor.
        /// </summary>
        public void ClearEditorSelection() {
            if (Editor is null) {
                return;
            }

            // Only the selection is cleared; document content is left untouched.
            Editor.Document.Selection.Clear();
        }

        #endregion
    }
}
