/*
 * Hosts the tabs for a file tree, a case list, playlists and map layers, giving each tab a data
 * context taken from the service locator. Tree selection and the file list view model's selection
 * are copied in both directions, and a shared interlocked flag stops each copy from echoing back.
 * Messenger handlers switch tabs or restore keyboard focus when a download starts, the main window
 * view changes or an interrogate request arrives. As a connector locator, the control raises a
 * position-changed event whenever rows are generated or scrolled, and Find returns the connector
 * drawn for a located node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop.Utilities;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.NodeData;
using INPUT.Lib.Telemetry;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Utilities;
using INPUT.ViewModels;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Playlists;
using INPUT.ViewModels.Tabs;
using INPUT.Views.Diagram.DiagramDesigner;
using MahApps.Metro.Controls;
using FileListTabKind = INPUT.ViewModels.Tabs.FileListTab;
using TreeListViewItem = MaterialDesignThemes.Wpf.TreeListViewItem;

namespace INPUT.Controls.FileList
{
    public partial class FileListView :
        UserControl,
        IFileListView,
        IRecipient<StartedDownloadOfCaseEvidenceMessage>,
        IRecipient<MainWindowViewChanged>,
        IRecipient<RequestInterrogateMessage>,
        IConnectorLocator
    {
        /// <summary>
        /// Registered without metadata, so the value starts as false and no change callback runs
        /// here.
        /// </summary>
        public static readonly DependencyProperty IsDiagramItemVisibleProperty =
            DependencyProperty.Register(nameof(IsDiagramItemVisible), typeof(bool), typeof(FileListView));

        public static readonly DependencyProperty IsInterrogateVisualVisibleProperty =
            DependencyProperty.Register(nameof(IsInterrogateVisualVisible), typeof(bool), typeof(FileListView));

        public bool IsDiagramItemVisible
        {
            get => (bool)GetValue(IsDiagramItemVisibleProperty);
            set => SetValue(IsDiagramItemVisibleProperty, value);
        }

        public bool IsInterrogateVisualVisible
        {
            get => (bool)GetValue(IsInterrogateVisualVisibleProperty);
            set => SetValue(IsInterrogateVisualVisibleProperty, value);
        }

        /// <summary>
        /// The explicit interface event forwards to this private event, so only this class raises
        /// it, from OnItemsChanged.
        /// </summary>
        private event EventHandler? ConnectorPositionChanged;

        event EventHandler IConnectorLocator.PositionChanged
        {
            add => ConnectorPositionChanged += value;
            remove => ConnectorPositionChanged -= value;
        }

        public static FileListView Instance
        {
            get
            {
                // The main window's tree is searched on every read, and an exception is thrown if
                // the control is not there, for example before the window content is built.
                var child = Application.Current.MainWindow.FindChild<FileListView>()
                            ?? throw new InvalidOperationException("Could not find FileListView");
                return child;
            }
        }

        private IFileList FileList { get; }
        /// <summary>
        /// Holds 0 when idle and 1 while a selection is being copied in either direction; both
        /// selection handlers claim it with CompareExchange.
        /// </summary>
        private int _IgnoreSelectionUpdates;

        private readonly ITelemetry _Telemetry;
        private readonly IMessenger _Messenger;


        public FileListView()
        {
            InitializeComponent();

            // In design mode no services are resolved, so FileList, _Messenger and _Telemetry stay
            // null, which is why later code reaches them with null-conditional access.
            if (WpfMvvmExtensions.IsInDesignMode == false)
            {
                Locator.GetRequiredServices<IFileList, IMessenger, ITelemetry, CaseListViewModel>(
                    out var vm, out var messenger, out var telemetry, out var caseList);
                var playlists = Locator.GetRequiredService<IPlaylists>();

                // The cast throws unless the registered IFileList is a FileListViewModel.
                var fileListViewModel = (FileListViewModel)vm;

                // RegisterAll registers every IRecipient interface on the default channel; the
                // call below adds RequestInterrogateMessage again under the photo media token, so
                // that message arrives on both channels.
                messenger.RegisterAll(this);

                FileList = vm;
                _Messenger = messenger;
                _Telemetry = telemetry;
                FileListTab.DataContext = fileListViewModel;
                CaseListTab.DataContext = caseList;
                PlayListTab.DataContext = playlists;
                MapLayersTab.DataContext = Locator.GetRequiredService<ProjectMapViewModel>();
                messenger.Register<RequestInterrogateMessage, ContentTypeToken>(this,
                    (ContentTypeToken)ContentType.PhotoMedia);

                fileListViewModel.SelectedNodesChanged += OnViewModelSelectedNodesChanged;
            }

            // The tree's ScrollViewer comes from its template and can only be found once the
            // control has loaded.
            Loaded += OnLoaded;

            FileTreeView.ItemContainerGenerator.ItemsChanged += OnItemsChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means a later Loaded, when the control is added to a tree again,
            // cannot attach a second scroll handler.
            Loaded -= OnLoaded;
            FileTreeView.FindChild<ScrollViewer>()!.ScrollChanged += OnItemsChanged;
        }

        /// <summary>
        /// Items being generated or the tree scrolling move the rows, so every connector drawn from
        /// a row has to be placed again.
        /// </summary>
        private void OnItemsChanged(object? sender, EventArgs e)
        {
            ConnectorPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows a selection made in the view model in the tree. The same guard as in
        /// FileTreeViewSelectionChanged keeps the tree from sending it back.
        /// </summary>
        private void OnViewModelSelectedNodesChanged(object? sender, IReadOnlyCollection<IInputNode> nodes)
        {
            // A value of 1 means the tree handler is pushing its own selection into the view
            // model, so this echo is dropped.
            if (Interlocked.CompareExchange(ref _IgnoreSelectionUpdates, 1, 0) is not 0)
            {
                return;
            }

            try
            {
                // Invoke runs synchronously, so the flag is still 1 when clearing and adding items
                // raises FileTreeViewSelectionChanged, and that handler returns at once. Only
                // nodes present in the tree's Items are selected: with nodes {A, B} and only A in
                // Items, the selection becomes {A}.
                Dispatcher.Invoke(() =>
                {
                    FileTreeView.SelectedItems.Clear();
                    foreach (var node in nodes.Where(FileTreeView.Items.Contains))
                    {
                        FileTreeView.SelectedItems.Add(node);
                    }
                });
            }
            finally
            {
                // Resetting in finally keeps a failed dispatcher call from blocking all later
                // selection updates.
                _ = Interlocked.Exchange(ref _IgnoreSelectionUpdates, 0);
            }
        }

        void IRecipient<RequestInterrogateMessage>.Receive(RequestInterrogateMessage message)
        {
            // Focus is deferred to queued dispatcher work, and the tree only takes it when no
            // element holds keyboard focus, so an existing focus is left alone.
            Dispatcher.BeginInvoke(() => { SetFocus(); });

            return;

            void SetFocus()
            {
                if (Keyboard.FocusedElement is null)
                    FileTreeView.Focus();
            }
        }

        /// <summary>
        /// Completes with true if the element raises LayoutUpdated within the limit, or false if
        /// the limit passes first; any exception is set on the task.
        /// </summary>
        internal static Task<bool> WaitForLayoutUpdated(
            FrameworkElement element,
            TimeSpan limit)
        {
            var tcs = new TaskCompletionSource<bool>();

            // HandleAsync runs synchronously up to its await, so the handler is attached before
            // the task is returned.
            HandleAsync();

            return tcs.Task;

            async void HandleAsync()
            {
                try
                {
                    using var layoutWait = new SemaphoreSlim(0, 1);

                    void Handler(object sender, EventArgs args)
                    {
                        // The handler removes itself, so Release runs at most once and stays
                        // within the semaphore's maximum count of 1.
                        element.LayoutUpdated -= Handler;
                        layoutWait.Release();
                    }

                    bool result;

                    element.LayoutUpdated += Handler;
                    try
                    {
                        result = await layoutWait.WaitAsync(limit).ConfigureAwait(true);
                    }
                    finally
                    {
                        // On timeout the handler is still attached; removing it here, before the
                        // semaphore is disposed, keeps a late LayoutUpdated from releasing a
                        // disposed semaphore.
                        element.LayoutUpdated -= Handler;
                    }

                    tcs.SetResult(result);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            }
        }

        private void FileTreeViewSelectionChanged(object a, SelectionChangedEventArgs e)
        {
            // A value of 1 means this change came from OnViewModelSelectedNodesChanged and must
            // not be sent back; otherwise the flag stays set while SetSelectedNodes raises
            // SelectedNodesChanged.
            if (Interlocked.CompareExchange(
                    ref _IgnoreSelectionUpdates, 1, 0)
                is not 0)
            {
                return;
            }

            ((FileListViewModel)FileListTab.DataContext).SetSelectedNodes(
                FileTreeView.SelectedItems
                    .OfType<IInputNode>()
                    .Distinct()
                    .ToArray());

            _ = Interlocked.Exchange(ref _IgnoreSelectionUpdates, 0);
        }

        private void TabSelector_OnTabChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 is the case list. Any other index sends the interrogate context: index 0 or
            // -1 maps to FileList and index 2 or higher to Playlists. Index 1 with a different
            // data context sends nothing.
            if (!(TabControl.SelectedIndex == 1 &&
                  CaseListTab.DataContext is CaseListViewModel caseListViewModel))
            {
                if (TabControl.SelectedIndex != 1)
                {
                    _Messenger?.Send(new InterrogateListContextChanged(
                        TabControl.SelectedIndex > 1
                            ? FileListTabKind.Playlists
                            : FileListTabKind.FileList));
                }

                return;
            }

            _Telemetry?.TrackEvent("Open Case List");


            // The load runs without being awaited, so this handler returns at once.
            _ = caseListViewModel.OnLoadAsync(CancellationToken.None).ConfigureAwait(true);
        }

        public IReadOnlyList<TreeItem<IInputNode>> GetTree()
        {
            var treeViewItems = new Dictionary<TreeListViewItem, TreeItem<IInputNode>>();
            var treeViewEntries = new Dictionary<IInputNode, TreeItem<IInputNode>>();
            var isParented = new List<TreeItem<IInputNode>>();

            // The containers are visited breadth-first, so a parent's container is normally
            // recorded before its children look it up.
            foreach (var cbi in FileTreeView.VisitBfs<TreeListViewItem>())
            {
                if (cbi.DataContext is not BaseInputNode item)
                    continue;

                var node = new TreeItem<IInputNode>(item) { IsSelected = cbi.IsSelected };

                treeViewItems.Add(cbi, node);

                if (FileTreeView.GetParent(item) is not IInputNode parent)
                    continue;

                var tvi = FileTreeView.ItemContainerGenerator.ContainerFromItem(parent) as TreeListViewItem;
                // When the parent has no generated container, one placeholder TreeItem per parent
                // node is shared by all its children, and it is never part of the result.
                if (tvi is null)
                {
                    if (!treeViewEntries.TryGetValue(parent, out var entry))
                        treeViewEntries[parent] = entry = new TreeItem<IInputNode>(parent);

                    isParented.Add(node);
                    node.Parent = entry;
                }

                if (tvi is not null && treeViewItems.TryGetValue(tvi, out var parentEntry))
                {
                    isParented.Add(node);
                    node.Parent = parentEntry;
                }
            }


            // Only unlinked items are returned. For a realized root R with child C, C links to R's
            // entry and the result is [R].
            return treeViewItems.Values.Where(x => !isParented.Contains(x)).ToArray();
        }


        public void Receive(StartedDownloadOfCaseEvidenceMessage message)
        {
            // Switches to the first tab when case evidence starts downloading, running the change
            // on the UI thread.
            _ = Dispatcher.Invoke(() => TabControl.SelectedIndex = 0);
        }

        private void OnCaseSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marking the event handled stops it from bubbling to enclosing elements, where it
            // could be taken for a tab change.
            e.Handled = true;
        }

        private void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // A next page loads only when scrolling down reaches the bottom: with extent 1000 and
            // viewport 300, offset 700 gives 1000 ≥ 1000 and loads, while offset 650 does not.
            if (!(e.VerticalChange > 0))
            {
                return;
            }

            if (!(e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight))
            {
                return;
            }

            if (CaseListTab.DataContext is CaseListViewModel caseListViewModel)
            {
                caseListViewModel.LoadNextPage();
            }
        }

        private void OnReloadCases_Clicked(object sender, RoutedEventArgs e)
        {
            if (CasesListBox is not { } casesListBox)
                return;

            // Only scrolls the case list back to the top; the list is reloaded elsewhere.
            var scrollViewer = casesListBox.GetVisualDescendent<ScrollViewer>();
            scrollViewer?.ScrollToTop();
        }

        private void CaseItem_DoubleClicked(object sender, MouseButtonEventArgs e)
        {
            ((CaseListViewModel)CaseListTab.DataContext).SelectCaseCommand.Execute(
                ((FrameworkElement)sender).DataContext);
        }

        private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Handling the request stops the tree from scrolling on its own when an item asks to
            // be brought into view.
            e.Handled = true;
        }

        public ConnectorInfo? Find(object source, ConnectorRoles role)
        {
            // Only source-role lookups are answered; every other role gets null.
            if (!role.HasFlag(ConnectorRoles.Source))
            {
                return null;
            }

            if (source is not IInputNode earliest)
            {
                return null;
            }

            // If our source is in the file-tree, we'll use that.
            if (FileList?.Locate(earliest) is not IReadOnlyList<IInputNode> nodes)
            {
                return null;
            }

            // Create lookup table of all of our connector points.
            var connectors = this.FindChildren<Connector>(true)
                .ToLookup(static x => x.DataContext);

            // The located nodes are searched from the end of the list, and the first connector
            // bound to any of them is used.
            var connector = nodes.Reverse().SelectMany(x => connectors[x])
                .FirstOrDefault();

            if (connector is null)
            {
                return null;
            }

            var info = connector.GetInfo();

            // Marks the result when the connector belongs to a node other than the requested
            // source.
            info.WithOffset = connector.DataContext != source;

            return info;
        }


        protected override void OnKeyDown(KeyEventArgs keyEventArgs)
        {
            // Arrow keys that bubble up to this control are marked handled so elements above it
            // ignore them; other keys pass on, and base.OnKeyDown is not called.
            switch (keyEventArgs.Key)
            {
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                    keyEventArgs.Handled = true;
                    break;
            }
        }

        void IRecipient<MainWindowViewChanged>.Receive(MainWindowViewChanged message)
        {
            // Leaving the project map view returns the panel to its first tab.
            if (message.OldValue is ProjectMapViewModel)
            {
                TabControl.SelectedIndex = 0;
            }
        }
    }
}
