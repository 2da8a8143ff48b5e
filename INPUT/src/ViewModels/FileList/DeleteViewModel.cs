/*
 * Builds the tree of nodes shown by a dialog: the view's file tree is filtered down to the nodes
 * in Items, and each remaining root is turned into a Group of Item records exposed through
 * FileGroups. The tree is read on the dispatcher thread, and the result is built once, on first
 * access.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

public partial class DeleteViewModel : Dialogs.DialogViewModel
{
    protected IDispatcher Dispatcher { get; }
    protected IFileListView FileListView { get; }

    [ObservableProperty]
    private bool _DoNotShowAgain;

    public DeleteViewModel(IMessenger messenger, IDispatcher dispatcher, IFileListView fileListView)
        : base(messenger, dispatcher)
    {
        ArgumentNullException.ThrowIfNull(dispatcher);
        Dispatcher = dispatcher;
        ArgumentNullException.ThrowIfNull(fileListView);
        FileListView = fileListView;
        // This is deferred because Items is set by an object initializer, after the constructor
        // runs. Building it lazily means Items is in place before the tree is filtered; the list
        // is built once, so later changes are not reflected.
        _FileGroups = new Lazy<IReadOnlyList<Group>>(() => GetFileGroups().ToList());
    }

    /// <summary>Indicates a list of items to delete.</summary>
    /// <remarks>The collection is expected not to be modified.</remarks>
    public IReadOnlyCollection<IInputNode> Items { get; init; } = [];

    public bool AllowSkipDoNotShow { get; init; } = true;

    private readonly Lazy<IReadOnlyList<Group>> _FileGroups;
    public IReadOnlyList<Group> FileGroups => _FileGroups.Value;

    /// <summary>
    /// Top-level results that are plain Items or null are dropped, so only Groups reach FileGroups.
    /// </summary>
    private IEnumerable<Group> GetFileGroups()
        => GetItemsFromTree()
            .Select(ToItem)
            .OfType<Group>();

    /// <summary>
    /// A node that is not a BaseInputNode yields null. A childless node that is not a
    /// FileGroupInputNode becomes a leaf Item. Any other node becomes a Group whose children are
    /// converted recursively, with null results removed.
    /// </summary>
    internal static Item? ToItem(TreeItem<IInputNode> treeItem)
    {
        var item = treeItem.Value as BaseInputNode;
        if (item is null)
            return null;

        if (item is not FileGroupInputNode && !treeItem.Children.Any())
            return new Item(item, treeItem.IsSelected);

        var items = treeItem.Children
            .Select(ToItem)
            .OfType<Item>()
            .ToArray();
        return new Group(item, items, treeItem.IsSelected);
    }

    private IEnumerable<TreeItem<IInputNode>> GetItemsFromTree()
    {
        // The tree comes from the view, so when called off the dispatcher thread, this method
        // re-runs itself through Dispatcher.Invoke.
        if (!Dispatcher.CheckAccess())
            return Dispatcher.Invoke(GetItemsFromTree);

        var treeItems = FileListView
            .GetTree()
            .Select(item =>
                item.WithFilter(
                    i => (i?.Value is IInputNode item) && Items.Contains(item)))
            .Where(item => item is not null);
        return treeItems;
    }
}
