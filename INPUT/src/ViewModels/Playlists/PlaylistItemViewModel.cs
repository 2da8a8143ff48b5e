/*
 * A playlist entry view model that wraps an input node and keeps its Title in step with the node's
 * name. For a stream node, Subtitle tracks the name of the file node that owns that stream. Its
 * commands act only by sending messages through the shared messenger, and editing notes broadcasts
 * a project change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;
using System.Linq;

namespace INPUT.ViewModels.Playlists;

public partial class PlaylistItemViewModel : PlaylistTreeItemViewModel, IPlaylistTreeItem
{

    public BaseInputNode Node { get; }
    public string Title => Node.Name;
    string IPlaylistTreeItem.Name => Node.Name;

    public PlaylistItemViewModel(BaseInputNode node, IMessenger messenger, IFileList fileList) : base(messenger)
    {
        Node = node;
        Watch(Node, nameof(Node.Name), (_, i) => i.OnPropertyChanged(nameof(Title)));

        // The owner is found by searching every descendant of the file list for a FileInputNode
        // whose Streams holds this node; if none matches, Subtitle stays unset.
        if (node is StreamInputNode streamNode
            && fileList.GetAllDescendants().OfType<FileInputNode>().FirstOrDefault(f => f.Streams.Any(s => s == streamNode)) is FileInputNode fileInputNode)
        {
            // Set once here because the watcher below fires only on later renames.
            Subtitle = fileInputNode.Name;
            Watch(fileInputNode, nameof(fileInputNode.Name), (p, i) => i.Subtitle = p.Name);
        }
    }

    [RelayCommand]
    public void Remove() => Messenger.Send(new RemovePlaylistItem(this));

    [RelayCommand]
    public void Interrogate()
    {
        Messenger.Send(new InterrogatePlaylistItem(this));
        // The playlist-item message is sent before the paused interrogation request for the node.
        Messenger.Send(new RequestInterrogateMessage(Node) { Paused = true });
    }
    
    [ObservableProperty]
    string _Subtitle;

    [ObservableProperty]
    bool _Focused;

    [ObservableProperty]
    string _Notes;
    partial void OnNotesChanged(string value) => Messenger.Send<ProjectItemChangedMessage>();

    /// <summary>
    /// Runs <paramref name="onChanged"/> whenever <paramref name="source"/> raises a change of
    /// <paramref name="propertyName"/>; the subscription is weak, so the item does not keep the node alive.
    /// </summary>
    private void Watch<T>(T source, string propertyName, Action<T, PlaylistItemViewModel> onChanged)
        where T : System.ComponentModel.INotifyPropertyChanged =>
        System.ComponentModel.PropertyChangedEventManager.AddHandler(source, (_, _) => onChanged(source, this), propertyName);
}
