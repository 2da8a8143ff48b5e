// Stand-in for gong-wpf-dragdrop (not served here): only the types and members the app uses.
// Drop and drag handlers keep their contract (interfaces, virtual methods, effects); the mouse-driven
// drag machinery of the real library is not carried.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

[assembly: System.Windows.Markup.XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]

namespace GongSolutions.Wpf.DragDrop
{
    [Flags]
    public enum RelativeInsertPosition
    {
        None = 0,
        BeforeTargetItem = 1,
        AfterTargetItem = 2,
        TargetItemCenter = 4
    }

    public interface IDragInfo
    {
        object? Data { get; set; }
        DragDropEffects Effects { get; set; }
        object? SourceItem { get; }
        IEnumerable? SourceItems { get; }
        UIElement? VisualSource { get; }
        UIElement? VisualSourceItem { get; }
    }

    public interface IDropInfo
    {
        object? Data { get; }
        IDragInfo? DragInfo { get; }
        Point DropPosition { get; }
        Type? DropTargetAdorner { get; set; }
        DragDropEffects Effects { get; set; }
        int InsertIndex { get; }
        RelativeInsertPosition InsertPosition { get; }
        object? TargetItem { get; }
        CollectionViewGroup? TargetGroup { get; }
        ScrollViewer? TargetScrollViewer { get; }
        UIElement? VisualTarget { get; }
        UIElement? VisualTargetItem { get; }
        Orientation VisualTargetOrientation { get; }
    }

    public interface IDropTarget
    {
        void DragEnter(IDropInfo dropInfo);
        void DragOver(IDropInfo dropInfo);
        void DragLeave(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
    }

    public interface IDragSource
    {
        void StartDrag(IDragInfo dragInfo);
        bool CanStartDrag(IDragInfo dragInfo);
        void Dropped(IDropInfo dropInfo);
        void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo);
        void DragCancelled();
        bool TryCatchOccurredException(Exception exception);
    }

    public class DragInfo : IDragInfo
    {
        public object? Data { get; set; }
        public DragDropEffects Effects { get; set; }
        public object? SourceItem { get; set; }
        public IEnumerable? SourceItems { get; set; }
        public UIElement? VisualSource { get; set; }
        public UIElement? VisualSourceItem { get; set; }
    }

    public class DropInfo : IDropInfo
    {
        public object? Data { get; set; }
        public IDragInfo? DragInfo { get; set; }
        public Point DropPosition { get; set; }
        public Type? DropTargetAdorner { get; set; }
        public DragDropEffects Effects { get; set; }
        public int InsertIndex { get; set; }
        public RelativeInsertPosition InsertPosition { get; set; }
        public object? TargetItem { get; set; }
        public CollectionViewGroup? TargetGroup { get; set; }
        public ScrollViewer? TargetScrollViewer { get; set; }
        public UIElement? VisualTarget { get; set; }
        public UIElement? VisualTargetItem { get; set; }
        public Orientation VisualTargetOrientation { get; set; }
    }

    public static class DropTargetAdorners
    {
        public static Type Highlight => typeof(DropTargetHighlightAdorner);
        public static Type Insert => typeof(DropTargetInsertionAdorner);
    }

    /// <summary>
    /// Neither derived adorner overrides OnRender here, so nothing is drawn, unlike the library's
    /// highlight and insertion adorners, which paint on the target.
    /// </summary>
    public abstract class DropTargetAdorner : Adorner
    {
        protected DropTargetAdorner(UIElement adornedElement, DropInfo dropInfo)
            : base(adornedElement)
        {
            DropInfo = dropInfo;
            IsHitTestVisible = false;
        }

        public DropInfo DropInfo { get; set; }

        public Pen? Pen { get; set; } = new Pen(Brushes.Gray, 2);

        public void Detatch() => AdornerLayer.GetAdornerLayer(AdornedElement)?.Remove(this);

        protected virtual Rect GetItemRectForAdornerData(UIElement itemContainer)
            => new(itemContainer.TranslatePoint(new Point(), AdornedElement), itemContainer.RenderSize);
    }

    public class DropTargetHighlightAdorner(UIElement adornedElement, DropInfo dropInfo) : DropTargetAdorner(adornedElement, dropInfo);

    public class DropTargetInsertionAdorner(UIElement adornedElement, DropInfo dropInfo) : DropTargetAdorner(adornedElement, dropInfo);

    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragEnter(IDropInfo dropInfo) => DragOver(dropInfo);

        public virtual void DragOver(IDropInfo dropInfo)
        {
            if (CanAcceptData(dropInfo))
            {
                dropInfo.Effects = DragDropEffects.Move;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
        }

        public virtual void DragLeave(IDropInfo dropInfo)
        {
        }

        /// <summary>
        /// This only reorders or inserts within the target's IList. Unlike the library, a move
        /// never removes the items from a separate source list.
        /// </summary>
        public virtual void Drop(IDropInfo dropInfo)
        {
            if (dropInfo?.DragInfo == null || dropInfo.VisualTarget is not ItemsControl { ItemsSource: IList target })
            {
                return;
            }

            var index = dropInfo.InsertIndex;
            foreach (var item in ExtractData(dropInfo.Data).Cast<object>().ToList())
            {
                var old = target.IndexOf(item);
                if (old >= 0)
                {
                    target.RemoveAt(old);
                    if (old < index) index--;
                }

                target.Insert(Math.Min(Math.Max(index, 0), target.Count), item);
                index++;
            }
        }

        public static bool CanAcceptData(IDropInfo dropInfo)
            => dropInfo?.DragInfo != null && dropInfo.Data != null;

        public static IEnumerable ExtractData(object? data)
            => data is IEnumerable e and not string ? e : data is null ? Enumerable.Empty<object>() : new[] { data };
    }

    public class DefaultDragHandler : IDragSource
    {
        public virtual void StartDrag(IDragInfo dragInfo)
        {
            var items = dragInfo.SourceItems?.Cast<object>().ToList() ?? new List<object>();
            dragInfo.Data = items.Count == 1 ? items[0] : items.Count > 1 ? items : null;
            dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
        }

        public virtual bool CanStartDrag(IDragInfo dragInfo) => true;

        public virtual void Dropped(IDropInfo dropInfo)
        {
        }

        public virtual void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo)
        {
        }

        public virtual void DragCancelled()
        {
        }

        public virtual bool TryCatchOccurredException(Exception exception) => false;
    }

    public static class DragDrop
    {
        /// <summary>
        /// These only store values. Unlike the library, setting IsDragSource or IsDropTarget hooks
        /// up no mouse or drag events, so no drag ever starts.
        /// </summary>
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false));
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false));
        public static readonly DependencyProperty DragHandlerProperty = DependencyProperty.RegisterAttached("DragHandler", typeof(IDragSource), typeof(DragDrop));
        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));
        public static readonly DependencyProperty ShowAlwaysDropTargetAdornerProperty = DependencyProperty.RegisterAttached("ShowAlwaysDropTargetAdorner", typeof(bool), typeof(DragDrop), new PropertyMetadata(false));

        public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);
        public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);
        public static IDragSource? GetDragHandler(UIElement target) => (IDragSource?)target.GetValue(DragHandlerProperty);
        public static void SetDragHandler(UIElement target, IDragSource? value) => target.SetValue(DragHandlerProperty, value);
        public static IDropTarget? GetDropHandler(UIElement target) => (IDropTarget?)target.GetValue(DropHandlerProperty);
        public static void SetDropHandler(UIElement target, IDropTarget? value) => target.SetValue(DropHandlerProperty, value);
        public static bool GetShowAlwaysDropTargetAdorner(UIElement target) => (bool)target.GetValue(ShowAlwaysDropTargetAdornerProperty);
        public static void SetShowAlwaysDropTargetAdorner(UIElement target, bool value) => target.SetValue(ShowAlwaysDropTargetAdornerProperty, value);
    }
}

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class VisualTreeExtensions
    {
        /// <summary>The first descendant of the given type, depth first.</summary>
        public static T? GetVisualDescendent<T>(this DependencyObject? d) where T : DependencyObject
        {
            if (d == null) return null;
            var count = VisualTreeHelper.GetChildrenCount(d);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(d, i);
                if (child is T t) return t;
                if (GetVisualDescendent<T>(child) is { } found) return found;
            }

            return null;
        }
    }
}
