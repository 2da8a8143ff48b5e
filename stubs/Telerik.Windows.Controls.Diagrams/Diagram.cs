// Stand-in for Telerik UI for WPF's RadDiagram (Telerik.Windows.Controls.Diagrams, not served here): only the
// types and members the app uses. The diagram is an ItemsControl holding shape and connection controls, with
// selection, add/remove, a service locator, undo/redo and export of its visual to an image.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Diagrams")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Diagrams.Extensions")]

namespace Telerik.Windows.Controls
{
    public class RadRoutedEditEventArgs : RadRoutedEventArgs
    {
        public object? OldText { get; set; }
        public object? NewText { get; set; }
        public object? EditedContent { get; set; }
    }

    public abstract class RadDiagramItem : ContentControl, IDiagramItem
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            nameof(Position), typeof(Point), typeof(RadDiagramItem), new FrameworkPropertyMetadata(new Point(), (d, e) => ((RadDiagramItem)d).OnPropertyChanged(nameof(Position), e)));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            nameof(IsSelected), typeof(bool), typeof(RadDiagramItem), new PropertyMetadata(false, (d, e) => ((RadDiagramItem)d).OnPropertyChanged(nameof(IsSelected), e)));

        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.Register(
            nameof(ZIndex), typeof(int), typeof(RadDiagramItem), new PropertyMetadata(0, (d, e) => Panel.SetZIndex((UIElement)d, (int)e.NewValue)));

        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            nameof(Stroke), typeof(Brush), typeof(RadDiagramItem));

        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            nameof(StrokeThickness), typeof(double), typeof(RadDiagramItem), new PropertyMetadata(1d));

        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(
            nameof(IsEditable), typeof(bool), typeof(RadDiagramItem), new PropertyMetadata(true));

        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(
            nameof(IsInEditMode), typeof(bool), typeof(RadDiagramItem), new PropertyMetadata(false));

        public static readonly RoutedEvent BeginEditEvent = EventManager.RegisterRoutedEvent(
            nameof(BeginEdit), RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(RadDiagramItem));

        public string Id { get; set; } = Guid.NewGuid().ToString();

        public Point Position
        {
            get => (Point)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public int ZIndex
        {
            get => (int)GetValue(ZIndexProperty);
            set => SetValue(ZIndexProperty, value);
        }

        public Brush? Stroke
        {
            get => (Brush?)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        public bool IsInEditMode
        {
            get => (bool)GetValue(IsInEditModeProperty);
            set
            {
                SetValue(IsInEditModeProperty, value);
                if (value) RaiseEvent(new RadRoutedEventArgs(BeginEditEvent, this));
            }
        }

        public IGroup? ParentGroup { get; set; }

        public double X
        {
            get => Position.X;
            set => Position = new Point(value, Position.Y);
        }

        public double Y
        {
            get => Position.Y;
            set => Position = new Point(Position.X, value);
        }

        public event EventHandler<RadRoutedEditEventArgs>? PreviewEndEdit;

        public event EventHandler<RadRoutedEditEventArgs>? EndEdit;

        /// <summary>Leaves edit mode, raising PreviewEndEdit and EndEdit.</summary>
        public void EndEditing()
        {
            PreviewEndEdit?.Invoke(this, new RadRoutedEditEventArgs());
            SetValue(IsInEditModeProperty, false);
            EndEdit?.Invoke(this, new RadRoutedEditEventArgs());
        }

        public virtual Rect Bounds => new(Position, new Size(double.IsNaN(Width) ? ActualWidth : Width, double.IsNaN(Height) ? ActualHeight : Height));

        public event EventHandler<RadRoutedEventArgs> BeginEdit
        {
            add => AddHandler(BeginEditEvent, value);
            remove => RemoveHandler(BeginEditEvent, value);
        }

        public event EventHandler<PropertyEventArgs>? PropertyChanged;

        private void OnPropertyChanged(string name, DependencyPropertyChangedEventArgs e)
            => PropertyChanged?.Invoke(this, new PropertyEventArgs(name, e.OldValue, e.NewValue));
    }

    public abstract class RadDiagramShapeBase : RadDiagramItem, IShape
    {
        public static readonly DependencyProperty RotationAngleProperty = DependencyProperty.Register(
            nameof(RotationAngle), typeof(double), typeof(RadDiagramShapeBase), new PropertyMetadata(0d));

        public double RotationAngle
        {
            get => (double)GetValue(RotationAngleProperty);
            set => SetValue(RotationAngleProperty, value);
        }

        public ConnectorCollection Connectors { get; } = new();

        public bool UseDefaultConnectors { get; set; } = true;

        public bool IsConnectorsManipulationEnabled { get; set; } = true;

        public bool IsRotationEnabled { get; set; } = true;

        public DoubleCollection? StrokeDashArray { get; set; }
    }

    public class RadDiagramShape : RadDiagramShapeBase
    {
        public static readonly DependencyProperty GeometryProperty = DependencyProperty.Register(
            nameof(Geometry), typeof(Geometry), typeof(RadDiagramShape));

        public Geometry? Geometry
        {
            get => (Geometry?)GetValue(GeometryProperty);
            set => SetValue(GeometryProperty, value);
        }
    }

    public class RadDiagramTextShape : RadDiagramShapeBase
    {
    }

    public class RadDiagramConnector : Control, IConnector
    {
        public Point Offset { get; set; }

        public IShape? Shape { get; set; }
    }

    public class RadDiagramConnection : RadDiagramItem, IConnection
    {
        public static readonly DependencyProperty SourceCapTypeProperty = DependencyProperty.Register(
            nameof(SourceCapType), typeof(CapType), typeof(RadDiagramConnection), new PropertyMetadata(CapType.None));

        public static readonly DependencyProperty TargetCapTypeProperty = DependencyProperty.Register(
            nameof(TargetCapType), typeof(CapType), typeof(RadDiagramConnection), new PropertyMetadata(CapType.None));

        public static readonly DependencyProperty StartPointProperty = DependencyProperty.Register(
            nameof(StartPoint), typeof(Point), typeof(RadDiagramConnection));

        public static readonly DependencyProperty EndPointProperty = DependencyProperty.Register(
            nameof(EndPoint), typeof(Point), typeof(RadDiagramConnection));

        public IShape? Source { get; set; }

        public IShape? Target { get; set; }

        public Point StartPoint
        {
            get => (Point)GetValue(StartPointProperty);
            set => SetValue(StartPointProperty, value);
        }

        public Point EndPoint
        {
            get => (Point)GetValue(EndPointProperty);
            set => SetValue(EndPointProperty, value);
        }

        public CapType SourceCapType
        {
            get => (CapType)GetValue(SourceCapTypeProperty);
            set => SetValue(SourceCapTypeProperty, value);
        }

        public CapType TargetCapType
        {
            get => (CapType)GetValue(TargetCapTypeProperty);
            set => SetValue(TargetCapTypeProperty, value);
        }

        public IList<Point> ConnectionPoints { get; } = new List<Point>();

        public Size SourceCapSize { get; set; } = new(7, 7);

        public Size TargetCapSize { get; set; } = new(7, 7);

        public string? SourceConnectorPosition { get; set; }

        public string? TargetConnectorPosition { get; set; }

        /// <summary>Attaches the connection's ends to the given connectors.</summary>
        public void Attach(IConnector? source, IConnector? target = null)
        {
            Source = source?.Shape;
            SourceConnectorPosition = source?.Name;
            if (target != null)
            {
                Target = target.Shape;
                TargetConnectorPosition = target.Name;
            }
        }

        public override Rect Bounds => new(StartPoint, EndPoint);
    }

    public class RadDiagram : ItemsControl, IGraph, ISupportContainerGenerator<RadDiagramItem>, ISerializable, ISupportManipulation
    {
        public static readonly DependencyProperty ActiveToolProperty = DependencyProperty.Register(
            nameof(ActiveTool), typeof(MouseTool), typeof(RadDiagram), new PropertyMetadata(MouseTool.PointerTool));

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectionChanged), RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(RadDiagram));

        public RadDiagram()
        {
            ServiceLocator = new ServiceLocator();
            ServiceLocator.Register<IDraggingService>(new DraggingService(this));
            ServiceLocator.Register<IResizingService>(new ResizingService());
            ItemContainerGenerator.ItemsChanged += (_, _) => { };
        }

        public MouseTool ActiveTool
        {
            get => (MouseTool)GetValue(ActiveToolProperty);
            set => SetValue(ActiveToolProperty, value);
        }

        public ServiceLocator ServiceLocator { get; }

        public UndoRedoService UndoRedoService { get; } = new();

        public bool IsDraggingEnabled { get; set; } = true;
        public bool IsSnapToItemsEnabled { get; set; } = true;

        /// <summary>
        /// This does nothing in this stub, while RadDiagram pastes the diagram items held on the
        /// clipboard.
        /// </summary>
        public void Paste()
        {
        }
        public bool IsResizingEnabled { get; set; } = true;
        public bool IsRotationEnabled { get; set; } = true;

        public ShapeCollection Shapes => new(Items.OfType<IShape>().ToList());

        public IEnumerable<IConnection> Connections => Items.OfType<IConnection>();

        public IEnumerable<IGroup> Groups => Items.OfType<IDiagramItem>().Select(i => i.ParentGroup).OfType<IGroup>().Distinct();

        public IEnumerable<object> SelectedItems => Items.OfType<IDiagramItem>().Where(i => i.IsSelected).Cast<object>().ToList();

        public object? SelectedItem
        {
            get => SelectedItems.FirstOrDefault();
            set
            {
                var old = SelectedItems.ToList();
                foreach (var item in Items.OfType<IDiagramItem>()) item.IsSelected = ReferenceEquals(item, value);
                RaiseSelectionChanged(old);
            }
        }

        public event SelectionChangedEventHandler SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        public event EventHandler<DiagramItemsChangedEventArgs>? ItemsChanged;

        public event EventHandler<DiagramItemsChangingEventArgs>? ItemsChanging;

        /// <summary>
        /// useUndoRedo is ignored here and in the add and remove methods below, so nothing reaches
        /// UndoRedoService; RadDiagram records these changes as undoable commands.
        /// </summary>
        public IShape AddShape(object shapeSource, Point? position = null, bool? useUndoRedo = true)
        {
            var shape = shapeSource as IShape ?? new RadDiagramShape { Content = shapeSource };
            if (position is { } p) shape.Position = p;
            Add(shape);
            return shape;
        }

        public IConnection AddConnection(IConnection connection, bool? useUndoRedo = true)
        {
            Add(connection);
            return connection;
        }

        public void RemoveShape(IShape shape, bool? useUndoRedo = true) => Remove(shape);

        public void RemoveConnection(IConnection connection, bool? useUndoRedo = true) => Remove(connection);

        /// <summary>Removes the selected items.</summary>
        public void Delete()
        {
            foreach (var item in SelectedItems.ToList()) Remove(item);
        }

        public void Clear()
        {
            foreach (var item in Items.Cast<object>().ToList()) Remove(item);
        }

        public void SelectAll()
        {
            var old = SelectedItems.ToList();
            foreach (var item in Items.OfType<IDiagramItem>()) item.IsSelected = true;
            RaiseSelectionChanged(old);
        }

        public void DeselectAll()
        {
            var old = SelectedItems.ToList();
            foreach (var item in Items.OfType<IDiagramItem>()) item.IsSelected = false;
            RaiseSelectionChanged(old);
        }

        public new bool IsMouseCaptured
        {
            get => base.IsMouseCaptured;
            set
            {
                if (value) CaptureMouse();
                else ReleaseMouseCapture();
            }
        }

        IList<object> IGraph.Items => Items.Cast<object>().ToList();

        public IGroup Group(string? groupName, params IGroupable[] items)
        {
            var group = new Group { Name = groupName ?? string.Empty };
            foreach (var item in items) group.AddToGroup(item);
            return group;
        }

        public void Ungroup(params IGroup[] groups)
        {
            foreach (var group in groups)
            {
                foreach (var item in group.Items.ToList()) group.RemoveFromGroup(item);
            }
        }

        public RadDiagramItem ContainerFromItem(object item) => item as RadDiagramItem ?? ItemContainerGenerator.ContainerFromItem(item) as RadDiagramItem;

        public object ItemFromContainer(RadDiagramItem container) => ItemContainerGenerator.ItemFromContainer(container);

        public SerializationInfo Serialize()
        {
            var info = new SerializationInfo();
            foreach (var item in Items.OfType<IDiagramItem>()) info[item.Id] = item.Position;
            return info;
        }

        public void Deserialize(SerializationInfo info)
        {
            foreach (var item in Items.OfType<IDiagramItem>())
            {
                if (info.TryGetValue(item.Id, out var p) && p is Point point) item.Position = point;
            }
        }

        /// <summary>Writes each item's id and position, one per line; numbers in the current culture.</summary>
        public string Save()
            => string.Join("\n", Items.OfType<IDiagramItem>().Select(i => $"{i.Id}\t{i.Position.X}\t{i.Position.Y}"));

        /// <summary>Moves the items to the positions Save wrote; lines of unknown ids are skipped.</summary>
        public void Load(string data)
        {
            // RadDiagram's Load rebuilds the items from the XML its Save writes. This stub only
            // moves items already present and never creates any.
            var info = new SerializationInfo();
            foreach (var line in data.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split('\t');
                if (parts.Length == 3) info[parts[0]] = new Point(double.Parse(parts[1]), double.Parse(parts[2]));
            }

            Deserialize(info);
        }

        /// <summary>Renders the diagram's visual into the stream with the given encoder (PNG by default).</summary>
        public void ExportToImage(Stream stream, BitmapEncoder? encoder = null, Rect? enclosingBounds = null, Size returnImageSize = default, Brush? backgroundBrush = null, Thickness margin = default, double dpi = 96.0)
        {
            var bounds = enclosingBounds ?? new Rect(RenderSize);
            var size = returnImageSize == default ? new Size(bounds.Width + margin.Left + margin.Right, bounds.Height + margin.Top + margin.Bottom) : returnImageSize;
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                if (backgroundBrush != null) dc.DrawRectangle(backgroundBrush, null, new Rect(size));
                dc.DrawRectangle(new VisualBrush(this) { Viewbox = bounds, ViewboxUnits = BrushMappingMode.Absolute },
                    null, new Rect(margin.Left, margin.Top, size.Width - margin.Left - margin.Right, size.Height - margin.Top - margin.Bottom));
            }

            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(size.Width * dpi / 96), (int)Math.Ceiling(size.Height * dpi / 96), dpi, dpi, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            encoder ??= new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadDiagramItem;

        protected override DependencyObject GetContainerForItemOverride() => new RadDiagramShape();

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            ItemsChanged?.Invoke(this, new DiagramItemsChangedEventArgs(
                e.NewItems?.Cast<object>().ToList() ?? new List<object>(), e.OldItems?.Cast<object>().ToList() ?? new List<object>(), e.Action));
        }

        private void Add(object item)
        {
            var args = new DiagramItemsChangingEventArgs(new[] { item }, Array.Empty<object>(), NotifyCollectionChangedAction.Add);
            ItemsChanging?.Invoke(this, args);
            if (!args.Cancel) Items.Add(item);
        }

        private void Remove(object item)
        {
            var args = new DiagramItemsChangingEventArgs(Array.Empty<object>(), new[] { item }, NotifyCollectionChangedAction.Remove);
            ItemsChanging?.Invoke(this, args);
            if (!args.Cancel) Items.Remove(item);
        }

        private void RaiseSelectionChanged(IList<object> old)
        {
            var now = SelectedItems.ToList();
            RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, old.Except(now).ToList(), now.Except(old).ToList()));
        }
    }
}

namespace Telerik.Windows.Diagrams.Core
{
    /// <summary>A named group of diagram items (RadDiagram.Group).</summary>
    public class Group : IGroup
    {
        public string Name { get; set; } = string.Empty;
        public IList<IGroupable> Items { get; } = new List<IGroupable>();
        public IGroup? ParentGroup { get; set; }
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public Rect Bounds => this.GetBounds();
        public Point Position
        {
            get => Bounds.IsEmpty ? new Point() : Bounds.TopLeft;
            set
            {
                var delta = value - Position;
                foreach (var item in Items.OfType<IDiagramItem>()) item.Position += delta;
            }
        }
        public bool IsSelected { get; set; }
        public object? Content { get; set; }
        public int ZIndex { get; set; }
        public object? Tag { get; set; }
        public Visibility Visibility { get; set; }
        public bool IsEditable { get; set; }
        public bool IsInEditMode { get; set; }
        public event EventHandler<PropertyEventArgs>? PropertyChanged;

        public void AddToGroup(params IGroupable[] items)
        {
            foreach (var item in items)
            {
                Items.Add(item);
                item.ParentGroup = this;
            }
        }

        public void RemoveFromGroup(IGroupable item)
        {
            if (Items.Remove(item)) item.ParentGroup = null;
        }
    }
}

namespace Telerik.Windows.Controls.Diagrams
{
    /// <summary>The canvas a diagram lays its items out on.</summary>
    public class DiagramSurface : Canvas
    {
    }

    public class DiagramItemsChangedEventArgs : EventArgs
    {
        public DiagramItemsChangedEventArgs(IEnumerable<object> newItems, IEnumerable<object> oldItems, NotifyCollectionChangedAction action)
        {
            NewItems = newItems;
            OldItems = oldItems;
            Action = action;
        }

        public IEnumerable<object> NewItems { get; }
        public IEnumerable<object> OldItems { get; }
        public NotifyCollectionChangedAction Action { get; }
    }

    public class DiagramItemsChangingEventArgs : DiagramItemsChangedEventArgs
    {
        public DiagramItemsChangingEventArgs(IEnumerable<object> newItems, IEnumerable<object> oldItems, NotifyCollectionChangedAction action)
            : base(newItems, oldItems, action)
        {
        }

        public bool Cancel { get; set; }
    }

    public class ResizingEventArgs : ManipulationEventArgs
    {
        public ResizingEventArgs(IEnumerable<IDiagramItem> items, Rect newBounds) : base(items) => NewBounds = newBounds;

        public Rect NewBounds { get; }
    }

    public static class DiagramCommands
    {
        public static RoutedUICommand BeginEdit { get; } = new("BeginEdit", nameof(BeginEdit), typeof(DiagramCommands));
        public static RoutedUICommand Nudge { get; } = new("Nudge", nameof(Nudge), typeof(DiagramCommands));
        public static RoutedUICommand Delete { get; } = new("Delete", nameof(Delete), typeof(DiagramCommands));
        public static RoutedUICommand SelectAll { get; } = new("SelectAll", nameof(SelectAll), typeof(DiagramCommands));
        public static RoutedUICommand Undo { get; } = new("Undo", nameof(Undo), typeof(DiagramCommands));
        public static RoutedUICommand Redo { get; } = new("Redo", nameof(Redo), typeof(DiagramCommands));
    }
}

namespace Telerik.Windows.Controls.Diagrams.Extensions
{
    public class GalleryItem
    {
        public GalleryItem()
        {
        }

        public GalleryItem(string header, object item)
        {
            Header = header;
            Item = item;
        }

        public string? Header { get; set; }
        public object? Item { get; set; }
        public string? ItemType { get; set; }
        public object? Icon { get; set; }
        public RadDiagramShapeBase? Shape { get; set; }
        public Brush? ToolboxItemBackground { get; set; }
    }

    public class Gallery
    {
        public string? Header { get; set; }
        public ObservableCollection<GalleryItem> Items { get; } = new();
    }

    public class HierarchicalGalleryItemsCollection : ObservableCollection<Gallery>
    {
    }
}
