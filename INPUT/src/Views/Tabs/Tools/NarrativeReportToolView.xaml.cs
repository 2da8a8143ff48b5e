/*
 * Sets up a WPF view that lays a diagram over a Telerik rich-text editor holding a DOCX report,
 * and ties both to a report node and a view model. The constructor registers the DOCX format
 * provider and binds the editor's content to the Document dependency property through a
 * DocxDataProvider. It also binds shape font settings from the DataContext, and changes to those
 * run the matching callbacks. Event wiring waits for Loaded. There the view registers with the
 * messenger, hooks the editor and both diagrams, connects the update timer's Tick to UpdateBytes,
 * and builds an undo manager over the editor and the main diagram.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Behaviors;
using INPUT.Lib;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Base;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.OpenXml;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.DragDrop;
using Point = System.Windows.Point;
using Binding = System.Windows.Data.Binding;
using BindingMode = System.Windows.Data.BindingMode;
using Cursors = System.Windows.Input.Cursors;
using DataFormats = System.Windows.DataFormats;
using UserControl = System.Windows.Controls.UserControl;
using ScrollBar = System.Windows.Controls.Primitives.ScrollBar;
using ScrollEventHandler = System.Windows.Controls.Primitives.ScrollEventHandler;
using TextSearch = Telerik.Windows.Controls.TextSearch;
using RichTextBoxContextMenu = Telerik.Windows.Controls.RichTextBoxUI.ContextMenu;

namespace INPUT.Views.Tabs.Tools
{
	internal partial class NarrativeReportToolView : UserControl, IRecipient<SaveReportMessage>, IRecipient<IsShowingDialogMessage>, IRecipient<NarrativeReportPushUndoMessage>
	{
		public NarrativeReportToolView()
		{
			// The wait cursor is set here and twice more below, and it is cleared only at the end
			// of OnLoaded, so it covers the span from construction to the first load.
			Mouse.OverrideCursor = Cursors.Wait;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            IsVisibleChanged += OnShowRibbonBackstageChanged;

			Mouse.OverrideCursor = Cursors.Wait;

			// Both calls change static Telerik settings and run before InitializeComponent.
			// Automatic discovery is therefore off, and DOCX is registered before the editor in
			// the markup is created.
			DocumentFormatProvidersManager.AutomaticallyLoadFormatProviders = false;
			DocumentFormatProvidersManager.RegisterFormatProvider(new DocxFormatProvider());

			InitializeComponent();

			Mouse.OverrideCursor = Cursors.Wait;

			// Messenger stays null in the designer, which is why OnLoaded registers through a
			// null-conditional call.
			if (!WpfMvvmExtensions.IsInDesignMode)
			{
				Messenger = Locator.GetRequiredService<IMessenger>();
			}

			DataContextChanged += NarrativeReportToolView_DataContextChanged;

            // The path names DiagramData, but the source is this view, not the Document. The
            // name is taken from the node type only to spell the path.
            SetBinding(DiagramDataProperty, new Binding { Source = this, Path = new PropertyPath(nameof(Document.DiagramData)), Mode = BindingMode.TwoWay });

			this.editor.DocumentChanged += Editor_DocumentChanged;

            // With the Explicit trigger, edits are not pushed into the bound Docx value as they
            // happen. The two-way binding to Document writes back only when the provider is told
            // to update its source.
            DocxDataProvider = new DocxDataProvider { RichTextBox = editor, UpdateSourceTrigger = DataProviderUpdateSourceTrigger.Explicit };
            DocxDataProvider.SetBinding(DocxDataProvider.DocxProperty, new Binding { Source = this, Path = new PropertyPath(nameof(Document)), Mode = BindingMode.TwoWay });

            // This is a static Telerik setting, so the five-second timeout applies to every
            // control using text search, not just this view.
            TextSearch.AutoCompleteTimeout = TimeSpan.FromSeconds(5);

            // Moves clipboard content as plain text through a TXT provider. ClipboardHandlers is a
            // static list, so each constructed view appends one more handler to it.
            var clipboardHandler = new ClipboardHandler
            {
                ClipboardDataFormat = DataFormats.Text,
                DocumentFormatProvider = new TxtFormatProvider()
            };
            
            ClipboardEx.ClipboardHandlers.Add(clipboardHandler);

            // Background priority lets Tick run only after higher-priority dispatcher work. The
            // Tick handler is attached in OnLoaded, and no interval is set here.
            UpdateTimer = new DispatcherTimer(DispatcherPriority.Background);

			diagramScrollViewer.Tag = string.Empty;

            // These paths resolve against the DataContext and default to one-way, so view model
            // changes reach the view and run the matching change callback. A local set on one of
            // these properties would replace the binding rather than update the view model.
            SetBinding(ShapeFontSizeProperty, new Binding("ShapeFontSize"));
            SetBinding(ShapeFontFamilyProperty, new Binding("ShapeFontFamily"));
            SetBinding(TextForegroundProperty, new Binding("ShapeFontForeground"));
            SetBinding(FontShapeSizeForGroupIsValidProperty, new Binding("FontShapeSizeForGroupIsValid"));
            SetBinding(FontShapeFamilyForGroupIsValidProperty, new Binding("FontShapeFamilyForGroupIsValid"));
        }

        #region Dependency Properties

        public NarrativeReportNode Document
		{
			get => (NarrativeReportNode)GetValue(DocumentProperty);
			set => SetValue(DocumentProperty, value);
		}		

		public string DiagramData
		{
			get => (string)GetValue(DiagramDataProperty);
			set => SetValue(DiagramDataProperty, value);
		}

		/// <summary>
		/// Replacing Document runs OnDocumentChanged, and the DocxDataProvider bound to this
		/// property also receives the new value.
		/// </summary>
		public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(nameof(Document), typeof(NarrativeReportNode), typeof(NarrativeReportToolView), new PropertyMetadata(null, (d, _) => ((NarrativeReportToolView)d).OnDocumentChanged()));
		public static readonly DependencyProperty DiagramDataProperty = DependencyProperty.Register(nameof(DiagramData), typeof(string), typeof(NarrativeReportToolView));

		public static readonly DependencyProperty ShapeFontSizeProperty = DependencyProperty.Register(nameof(ShapeFontSize), typeof(double), typeof(NarrativeReportToolView), new PropertyMetadata(0d, (d, _) => ((NarrativeReportToolView)d).OnShapeFontSizeChanged()));
		public static readonly DependencyProperty ShapeFontFamilyProperty = DependencyProperty.Register(nameof(ShapeFontFamily), typeof(System.Windows.Media.FontFamily), typeof(NarrativeReportToolView), new PropertyMetadata(null, (d, _) => ((NarrativeReportToolView)d).OnShapeFontFamilyChanged()));
		public static readonly DependencyProperty TextForegroundProperty = DependencyProperty.Register(nameof(TextForeground), typeof(System.Windows.Media.SolidColorBrush), typeof(NarrativeReportToolView), new PropertyMetadata(null, (d, _) => ((NarrativeReportToolView)d).OnTextForegroundChanged()));
		public static readonly DependencyProperty FontShapeSizeForGroupIsValidProperty = DependencyProperty.Register(nameof(FontShapeSizeForGroupIsValid), typeof(bool), typeof(NarrativeReportToolView), new PropertyMetadata(false, (d, _) => ((NarrativeReportToolView)d).OnFontShapeSizeForGroupIsValidChanged()));
		public static readonly DependencyProperty FontShapeFamilyForGroupIsValidProperty = DependencyProperty.Register(nameof(FontShapeFamilyForGroupIsValid), typeof(bool), typeof(NarrativeReportToolView), new PropertyMetadata(false, (d, _) => ((NarrativeReportToolView)d).OnFontShapeFamilyForGroupIsValidChanged()));

		public static RoutedCommand UndoCommand;
		public static RoutedCommand RedoCommand;

		private DispatcherTimer UpdateTimer { get; }
		private DocxDataProvider DocxDataProvider { get; }
		
		/// <summary>
		/// A DataContext of another type throws on access, and a null one yields null.
		/// </summary>
		private NarrativeReportToolViewModel ViewModel => (NarrativeReportToolViewModel)DataContext;

		private IMessenger Messenger { get; }

		private UndoRedoManager UndoRedoManager { get; set; }

		/// <summary>
		/// Initial and maximum count are both one, so at most one caller holds it at a time.
		/// </summary>
		private SemaphoreSlim Saving { get; } = new(1, 1);

		#endregion

		private readonly List<string> _TextShapes = [];
		private readonly Dictionary<string, Rect> _DiagramItemMoveDictionary = [];
		private readonly ConnectorCollection _RemovedShapeConnectors = [];
		private readonly Dictionary<string, string> _ConnectionConnectorMap = new();

		private long _IsDiagramLoading;
		/// <summary>
		/// Created once and never replaced, so once it is cancelled, Ct stays cancelled for the
		/// rest of this instance's life.
		/// </summary>
		private CancellationTokenSource Cts { get; } = new();
		private CancellationToken Ct => Cts.Token;
		private bool IsDiagramLoaded { get; set; }
		private bool _syncDiagram;
		private bool IsSnackbarSuspended { get; set; }
		private int _DialogCount;

		private bool _IsLine;
		private bool _ItemDropped;
		private RadDiagramShape _ActiveShape;
		private Point _StartPoint;
		private Point _EndPoint;
		/// <summary>
		/// Static, so a single flag is shared by every instance of this view.
		/// </summary>
		private static bool _DocumentContentChanged;
		private bool _IsTextTool;

		#region Event Handlers

		/// <summary>
		/// Loaded can be raised more than once in a view's life, and each run repeats these
		/// subscriptions and builds a new UndoRedoManager.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
		    // Passing true makes the handler run even when the editor has already marked
		    // drag-enter as handled.
		    DragDropManager.AddDragEnterHandler(editor, DragEnterHandler, true);

		    Messenger?.RegisterAll(this);

			UpdateTimer.Tick += UpdateBytes;

			Interaction.GetBehaviors(editor).Add(new DocumentPagePresenterPositionBehavior(){ Overlay = diagram });

			// DelaySave is subscribed before Editor_OnDocumentContentChanged on the same event, so
			// it runs first for each content change.
			this.editor.DocumentContentChanged += DelaySave;

			((RichTextBoxContextMenu)this.editor.ContextMenu).Showing += ContextMenu_Showing;
			this.editor.CommandExecuting += editor_CommandExecuting;

			this.editor.PreviewEditorKeyDown += Editor_OnPreviewEditorKeyDown;
			this.editor.PreviewMouseWheel += Editor_PreviewMouseWheel;

            this.editor.DocumentContentChanged += Editor_OnDocumentContentChanged;
			// Attached as routed handlers on the editor, so scroll events bubbling up from its
			// inner scroll bars and scroll viewer reach this view.
			this.editor.AddHandler(ScrollBar.ScrollEvent, new ScrollEventHandler(VerticalScrollBar_Scroll));

            this.editor.AddHandler(
                ScrollViewer.ScrollChangedEvent,
                new ScrollChangedEventHandler(editor_ScrollChanged));

            this.editorPanel.PreviewMouseLeftButtonDown += UIElement_OnPreviewMouseLeftButtonDown;
			this.editorPanel.PreviewMouseMove += UIElement_OnPreviewMouseMove;

			this.diagram.UndoRedoService.ActionExecuted += UndoRedoService_ActionExecuted;

            // Losing mouse capture and any change to the main diagram's items both call DelaySave,
            // as editor content changes do.
            this.diagram.LostMouseCapture += DelaySave;
            this.diagram.ItemsChanged += DelaySave;

            this.diagram.KeyUp += Diagram_KeyUp;
            this.diagram.LostMouseCapture += Diagram_OnLostMouseCapture;
            this.diagram.GotMouseCapture += Diagram_OnGotMouseCapture;
            this.diagram.SelectionChanged += Diagram_OnSelectionChanged;
            this.diagram.ItemsChanged += Diagram_OnItemsChanged;
            this.diagram.ItemsChanging += Diagram_OnItemsChanging;
            this.diagram.RequestBringIntoView += drawingDiagram_RequestBringIntoView;
            this.diagram.Drop += Diagram_OnDrop;
            this.diagram.PreviewKeyDown += diagram_PreviewKeyDown;

			diagramScrollViewer.ScrollChanged += diagramScrollViewer_ScrollChanged;

            // drawingDiagram shares the capture, key, selection, item, bring-into-view and drop
            // handlers. It gets no KeyUp, undo service or DelaySave hooks, which only the main
            // diagram has.
            this.drawingDiagram.LostMouseCapture += Diagram_OnLostMouseCapture;
            this.drawingDiagram.GotMouseCapture += Diagram_OnGotMouseCapture;
            this.drawingDiagram.PreviewKeyDown += diagram_PreviewKeyDown;
            this.drawingDiagram.ItemsChanging += Diagram_OnItemsChanging;
            this.drawingDiagram.SelectionChanged += Diagram_OnSelectionChanged;
            this.drawingDiagram.RequestBringIntoView += drawingDiagram_RequestBringIntoView;
            this.drawingDiagram.ItemsChanged += Diagram_OnItemsChanged;
            this.drawingDiagram.Drop += Diagram_OnDrop;

			thumbnailsExpander.Expanded += ThumbnailsExpander_Expanded;

			// Built over the editor and the main diagram only, after every handler above is
			// attached.
			this.UndoRedoManager = new UndoRedoManager(this.editor, this.diagram);

			// Ends the wait cursor started in the constructor.
			Mouse.OverrideCursor = null;
		}

		#endregion
	}
}
