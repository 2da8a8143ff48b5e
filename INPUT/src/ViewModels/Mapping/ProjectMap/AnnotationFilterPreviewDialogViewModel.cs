/*
 * Lets the user edit and preview a list of image filters for a map annotation before applying
 * them. The constructor fills a private collection with clones of the annotation's filters. That
 * collection raises FiltersChanged when a filter is added, replaced, removed or cleared, or when a
 * held filter raises PropertyChanged. Each event reruns Filter, which resets the snapshot buffer,
 * applies the filters in list order and copies the result into the preview bitmap on the
 * dispatcher. Only OnAffirmative writes the edited list back to the annotation.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Models;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public partial class AnnotationFilterPreviewDialogViewModel : DialogViewModel
{
    private MapAnnotationViewModel Annotation { get; }
    private BitmapSnapshotBuffer SnapshotBuffer { get; }

    public WriteableBitmap? PreviewBitmapSource { get; private set; }

    private IDispatcher Dispatcher { get; }

    public ObservableCollection<AnnotationFilterViewModel> Filters { get; } = [];

    public AnnotationFilterPreviewDialogViewModel
    (
        MapAnnotationViewModel annotation, 
        BitmapSnapshotBuffer snapshotBuffer,
        IMessenger messenger,
        IDispatcher dispatcher
    ) : base(messenger, dispatcher)
    {
        Annotation = annotation;
        SnapshotBuffer = snapshotBuffer;
        Dispatcher = dispatcher;

        var tempFilters = new AnnotationFilterCollection();

        if (Annotation is IHasAnnotationFilters filteredAnnotation)
            tempFilters.AddRange(filteredAnnotation.Filters.Select(f => f.Clone()));

        // Subscribing after AddRange means adding the initial filters does not run Filter before
        // the preview bitmap exists.
        tempFilters.FiltersChanged += OnFiltersChanged;

        // Detaches the handler when the dialog closes, so later changes to the filters no longer
        // run Filter.
        void CloseHandler(object? _, bool __) => tempFilters.FiltersChanged -= OnFiltersChanged;

        Close += CloseHandler;
        Filters = tempFilters;

        // The bitmap is created on the dispatcher so that the later CopyTo calls, also made
        // through the dispatcher, use the thread that owns it.
        Dispatcher.Invoke(() =>
        {
            PreviewBitmapSource = SnapshotBuffer.CreateWriteableBitmap();
            OnPropertyChanged(nameof(PreviewBitmapSource));
            Filter();
        });
    }

    protected override void OnAffirmative()
    {
        if (Annotation is IHasAnnotationFilters filteredAnnotation)
        {
            // The annotation ends up holding the dialog's own filter instances.
            filteredAnnotation.Filters.Clear();
            filteredAnnotation.Filters.AddRange(Filters);
        }

        base.OnAffirmative();
    }

    private void Filter()
    {
        SnapshotBuffer.Reset();

        var snapshotMat = SnapshotBuffer.CreateMat();

        // The finally block disposes the Mat even if a filter's Apply throws.
        try
        {
            foreach (var filter in Filters)
                filter.Apply(snapshotMat, Annotation);

            Dispatcher.Invoke(CopySnapshotToPreviewSource);
        }
        finally
        {
            snapshotMat?.Dispose();
        }
    }

    private void CopySnapshotToPreviewSource()
    {
        // This stays null until the constructor's dispatcher callback assigns it.
        if (PreviewBitmapSource is not null)
        {
            SnapshotBuffer.CopyTo(PreviewBitmapSource);
        }
    }

    [RelayCommand]
    private void RemoveFilter(AnnotationFilterViewModel? filter)
    {
        // Removing or adding a filter runs Filter again through the collection's FiltersChanged
        // event.
        Filters.Remove(filter);
    }

    [RelayCommand]
    private void AddBrightnessFilter()
    {
        Filters.Add(new BrightnessFilter());
    }

    private void OnFiltersChanged(object? sender, EventArgs e)
    {
        Filter();
    }

    private sealed class AnnotationFilterCollection : ObservableCollection<AnnotationFilterViewModel>
    {
        /// <summary>
        /// Ensures each filter instance has the handler attached once, even if the same instance
        /// appears more than once in the list.
        /// </summary>
        private HashSet<AnnotationFilterViewModel> WatchedFilters { get; } = [];

        public event EventHandler? FiltersChanged;

        private void Watch(AnnotationFilterViewModel filter)
        {
            if (WatchedFilters.Add(filter))
            {
                // Detaching first keeps a handler that is already attached from firing twice.
                filter.PropertyChanged -= FilterValueChangedHandler;
                filter.PropertyChanged += FilterValueChangedHandler;
            }
        }

        private void Unwatch(AnnotationFilterViewModel filter)
        {
            if (WatchedFilters.Remove(filter))
                filter.PropertyChanged -= FilterValueChangedHandler;
        }

        protected override void InsertItem(int index, AnnotationFilterViewModel item)
        {
            base.InsertItem(index, item);
            Watch(item);
            FiltersChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, AnnotationFilterViewModel item)
        {
            var oldItem = this[index];
            base.SetItem(index, item);
            // For example, with the list [A, A], replacing or removing one A leaves A subscribed,
            // because the other entry still uses it.
            if (!Contains(oldItem))
                Unwatch(oldItem);
            Watch(item);
            FiltersChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            var oldItem = this[index];
            base.RemoveItem(index);
            if (!Contains(oldItem))
                Unwatch(oldItem);
            FiltersChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            // Unwatch runs before base.ClearItems, because the items can no longer be enumerated
            // once the list is cleared.
            foreach (var item in this)
                Unwatch(item);
            base.ClearItems();
            FiltersChanged?.Invoke(this, EventArgs.Empty);
        }

        private void FilterValueChangedHandler(object? sender, PropertyChangedEventArgs args)
        {
            // Copying the delegate to a local stops it from becoming null between the check and
            // the call. The PropertyChangedEventArgs are passed on as the event's EventArgs.
            var _eventHandler = FiltersChanged;

            if (_eventHandler is null)
                return;

            _eventHandler(this, args);
        }
    }
}
