// Stand-in for Telerik UI for WPF's Telerik.Windows.Diagrams.Core (not served here): only the types and members
// the app uses. The diagram model (items, shapes, connections, groups, services, undo/redo) without a layout engine.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Telerik.Windows.Diagrams.Core
{
    public enum CapType
    {
        None,
        Arrow1,
        Arrow1Filled,
        Arrow2,
        Arrow2Filled,
        Arrow3,
        Arrow4,
        Arrow4Filled,
        Arrow5,
        Arrow5Filled,
        Arrow6,
        Arrow6Filled
    }

    public enum MouseTool
    {
        PointerTool,
        PanTool,
        ConnectorTool,
        TextTool,
        PathTool,
        PencilTool
    }

    public interface IGroupable
    {
        IGroup? ParentGroup { get; set; }
    }

    public interface IDiagramItem : IGroupable
    {
        string Id { get; set; }
        Rect Bounds { get; }
        Point Position { get; set; }
        bool IsSelected { get; set; }
        object? Content { get; set; }
        int ZIndex { get; set; }
        object? Tag { get; set; }
        Visibility Visibility { get; set; }
        bool IsEditable { get; set; }
        bool IsInEditMode { get; set; }
        event EventHandler<PropertyEventArgs>? PropertyChanged;
    }

    public interface IConnector
    {
        string Name { get; }
        Point Offset { get; set; }
        IShape? Shape { get; }
    }

    public interface IShape : IDiagramItem
    {
        double Width { get; set; }
        double Height { get; set; }
        double RotationAngle { get; set; }
        ConnectorCollection Connectors { get; }
    }

    public interface IConnection : IDiagramItem
    {
        IShape? Source { get; set; }
        IShape? Target { get; set; }
        Point StartPoint { get; set; }
        Point EndPoint { get; set; }
        CapType SourceCapType { get; set; }
        CapType TargetCapType { get; set; }
        IList<Point> ConnectionPoints { get; }
        string? SourceConnectorPosition { get; set; }
        /// <summary>The area the connection's geometry covers; the stand-in takes its bounds.</summary>
        Rect DrawingArea => Bounds;
        void Attach(IConnector? source, IConnector? target = null);
    }

    public interface IGroup : IDiagramItem
    {
        string Name { get; set; }
        IList<IGroupable> Items { get; }
        void AddToGroup(params IGroupable[] items);
        void RemoveFromGroup(IGroupable item);
    }

    public static class DiagramExtensions
    {
        /// <summary>The union of the bounds of the group's items.</summary>
        public static Rect GetBounds(this IGroup group)
            => group.GetItemsRecursively().OfType<IDiagramItem>().Select(i => i.Bounds).Aggregate(Rect.Empty, Rect.Union);

        /// <summary>The group's items and the items of its nested groups.</summary>
        public static IEnumerable<IGroupable> GetItemsRecursively(this IGroup group)
            => group.Items.SelectMany(i => i is IGroup g ? new[] { i }.Concat(g.GetItemsRecursively()) : new[] { i });

        public static void MoveToPosition(this IDiagramItem item, Point position) => item.Position = position;

        /// <summary>
        /// The rotation flag is ignored here and the plain bounds come back; Telerik's
        /// GetActualBounds with considerRotation set returns the bounds of the rotated shape.
        /// </summary>
        public static Rect GetActualBounds(this IShape shape, bool considerRotation = false) => shape.Bounds;
    }

    public class ShapeCollection : ReadOnlyCollection<IShape>
    {
        public ShapeCollection(IList<IShape> shapes) : base(shapes)
        {
        }
    }

    public interface IGraph
    {
        ShapeCollection Shapes { get; }
        IEnumerable<IConnection> Connections { get; }
        IEnumerable<IGroup> Groups { get; }
        IShape AddShape(object shapeSource, Point? position = null, bool? useUndoRedo = true);
        IConnection AddConnection(IConnection connection, bool? useUndoRedo = true);
        IList<object> Items { get; }
        IGroup Group(string? groupName, params IGroupable[] items);
        void Ungroup(params IGroup[] groups);
        void RemoveShape(IShape shape, bool? useUndoRedo = true);
        void RemoveConnection(IConnection connection, bool? useUndoRedo = true);
    }

    public interface ISupportContainerGenerator<T>
    {
        T ContainerFromItem(object item);
        object ItemFromContainer(T container);
    }

    public class SerializationInfo : Dictionary<string, object?>
    {
    }

    public interface ISerializable
    {
        SerializationInfo Serialize();
        void Deserialize(SerializationInfo info);
    }

    public interface ISupportManipulation
    {
        bool IsDraggingEnabled { get; set; }
        bool IsResizingEnabled { get; set; }
        bool IsRotationEnabled { get; set; }
    }

    public class ConnectorCollection : ObservableCollection<IConnector>
    {
        public IConnector? this[string name] => this.FirstOrDefault(c => c.Name == name);
    }

    public class CancelingManipulationEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class ManipulationEventArgs : EventArgs
    {
        public ManipulationEventArgs(IEnumerable<IDiagramItem> items) => Items = items;

        public IEnumerable<IDiagramItem> Items { get; }
    }

    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(string propertyName, object? oldValue, object? newValue)
        {
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public string PropertyName { get; }
        public object? OldValue { get; }
        public object? NewValue { get; }
    }

    public interface IUndoableCommand
    {
        string Name { get; }
        void Execute();
        void Undo();
    }

    public enum ExecuteAction
    {
        Execute,
        Undo,
        Redo
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(IUndoableCommand command, ExecuteAction executeAction)
        {
            Command = command;
            ExecuteAction = executeAction;
        }

        public ExecuteAction ExecuteAction { get; }

        public IUndoableCommand Command { get; }
    }

    /// <summary>Undo and redo stacks of the diagram's undoable commands.</summary>
    public class UndoRedoService
    {
        private readonly Stack<IUndoableCommand> _Undo = new();
        private readonly Stack<IUndoableCommand> _Redo = new();

        public event EventHandler<CommandEventArgs>? ActionExecuted;

        public bool CanUndo => _Undo.Count > 0;

        public bool CanRedo => _Redo.Count > 0;

        public IEnumerable<IUndoableCommand> UndoStack => _Undo;

        public void ExecuteCommand(IUndoableCommand command)
        {
            command.Execute();
            _Undo.Push(command);
            _Redo.Clear();
            ActionExecuted?.Invoke(this, new CommandEventArgs(command, ExecuteAction.Execute));
        }

        public void Undo(object? state = null)
        {
            if (_Undo.Count == 0) return;
            var command = _Undo.Pop();
            command.Undo();
            _Redo.Push(command);
            ActionExecuted?.Invoke(this, new CommandEventArgs(command, ExecuteAction.Undo));
        }

        public void Redo(object? state = null)
        {
            if (_Redo.Count == 0) return;
            var command = _Redo.Pop();
            command.Execute();
            _Undo.Push(command);
            ActionExecuted?.Invoke(this, new CommandEventArgs(command, ExecuteAction.Redo));
        }

        public void Clear()
        {
            _Undo.Clear();
            _Redo.Clear();
        }
    }

    public class ServiceLocator
    {
        private readonly Dictionary<Type, object> _Services = new();

        public void Register<T>(T service) where T : class => _Services[typeof(T)] = service;

        public T? GetService<T>() where T : class => _Services.TryGetValue(typeof(T), out var s) ? (T)s : null;
    }

    public interface IDraggingService
    {
        event EventHandler<CancelingManipulationEventArgs>? StartDragging;
        event EventHandler<ManipulationEventArgs>? CompleteDragging;
        void InitializeDrag(Point point);
        void Drag(Point newPoint);
        void CompleteDrag();
    }

    public interface IResizingService
    {
        event EventHandler<CancelingManipulationEventArgs>? StartResizing;
        event EventHandler<Telerik.Windows.Controls.Diagrams.ResizingEventArgs>? CompleteResizing;
    }

    /// <summary>The diagram's resizing service: the events that a resize of its items raises (the stand-in draws no resize handles).</summary>
    public class ResizingService : IResizingService
    {
        /// <summary>
        /// This stub never raises StartResizing or CompleteResizing; in Telerik the service raises
        /// them when an item is resized.
        /// </summary>
        public event EventHandler<CancelingManipulationEventArgs>? StartResizing;
        public event EventHandler<Telerik.Windows.Controls.Diagrams.ResizingEventArgs>? CompleteResizing;
    }

    /// <summary>Moves the selected items of a graph by the mouse delta.</summary>
    public class DraggingService : IDraggingService
    {
        private Point _Last;
        private IReadOnlyList<IDiagramItem> _Items = Array.Empty<IDiagramItem>();

        public DraggingService(IGraph graph) => Graph = graph;

        protected IGraph Graph { get; }

        public event EventHandler<CancelingManipulationEventArgs>? StartDragging;
        public event EventHandler<ManipulationEventArgs>? CompleteDragging;

        public virtual void InitializeDrag(Point point)
        {
            var args = new CancelingManipulationEventArgs();
            StartDragging?.Invoke(this, args);
            if (args.Cancel) return;
            _Last = point;
            _Items = Graph.Shapes.Cast<IDiagramItem>().Concat(Graph.Connections).Where(i => i.IsSelected).ToList();
        }

        public virtual void Drag(Point newPoint)
        {
            var delta = newPoint - _Last;
            _Last = newPoint;
            foreach (var item in _Items) item.Position += delta;
        }

        public virtual void CompleteDrag()
        {
            CompleteDragging?.Invoke(this, new ManipulationEventArgs(_Items));
            _Items = Array.Empty<IDiagramItem>();
        }
    }
}

namespace Telerik.Windows.Diagrams.Core.Layout
{
    /// <summary>The app imports this namespace (Services/SignatureResult.cs) and uses none of its types.</summary>
    internal static class NamespaceMarker
    {
    }
}
