/*
 * A group node holding file nodes and nested groups: it pushes its active flag, progress, codec,
 * frame rate and offset time down to each child, and derives its output types and codec choice
 * from them. Changes to its own children, or to a child group, notify outputs that watch their
 * inputs and rebroadcast a GroupChildrenChangedMessage, so each enclosing group repeats the same
 * steps up the tree. Files walks the children in order, and CreateData uses it to flatten every
 * nested file into the group's data.
 */
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Execution;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Dialogs.Settings;
using Newtonsoft.Json;
using INPUT.Lib.Services;
using IMetadataService = INPUT.Execution.IMetadataService;

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
public sealed partial class FileGroupInputNode : BaseInputNode, IHaveChildNodes, IRecipient<GroupChildrenChangedMessage>
{
    private string? _SortName;
    private readonly IPreProcessFileService? _PreProcessFileService;
    
    /// <summary>
    /// Children are updated before the group's own value, which nested groups repeat for their own
    /// children.
    /// </summary>
    public override bool IsActive
    {
        get => base.IsActive;
        set
        {
            foreach (var file in Children)
            {
                file.IsActive = value;
            }

            base.IsActive = value;
        }
    }

    public override int Progress
    {
        get => base.Progress;
        set
        {
            foreach (var file in Children)
            {
                file.Progress = value;
            }

            base.Progress = value;
        }
    }

    public override NodeDataTypes OutputTypes
    {
        get
        {
            // Bitwise OR of every child's output types; an empty group yields None.
            return Children is { } children ?
                children.Aggregate(NodeDataTypes.None, (seed, file) => seed | file.OutputTypes):
                NodeDataTypes.None;
        }
    }

    /// <summary>
    /// These are file-related children. Specifically: FileGroupInputNode and/or FileInputNode
    /// </summary>
    [JsonProperty(PropertyName = nameof(Children))]
    public ConcurrentCollection<BaseInputNode> Children { get; }

    /// <summary>
    /// All files specified in this group.
    /// </summary>
    /// <param name="recurse">Recurse into child groups?</param>
    /// <returns>Recursive list of FileInputNode(s).</returns>
    /// <summary>
    /// Where the group's files came from; a remote group replaces the local group with the same details.
    /// </summary>
    public SourceFileDetails SourceFileDetails { get; init; } = new();

    /// <summary>
    /// Depth-first walk in collection order: children are pushed reversed, so pops come out first
    /// to last. For children [A, G(B, C), D] with recurse the result is A, B, C, D; without
    /// recurse, G is skipped and the result is A, D.
    /// </summary>
    public IEnumerable<BaseFileInputNode> Files(bool recurse = false)
    {
        Stack<BaseInputNode> stack = new(Children.Reverse());

        while (stack.TryPop(out BaseInputNode? child))
        {
            if (child is BaseFileInputNode file)
            {
                yield return file;
            }
            else if (recurse && child is FileGroupInputNode node)
            {
                // Reversed again so the nested group's files come out in their own order before
                // the group's later siblings.
                foreach (BaseInputNode item in node.Children.Reverse())
                {
                    stack.Push(item);
                }
            }
        }
    }

    [JsonIgnore]
    public override ForceInputCodec ForceInputCodec
    {
        get => base.ForceInputCodec;
        set
        {
            base.ForceInputCodec = value;

            foreach (var file in Children)
            {
                file.ForceInputCodec = value;
            }
        }
    }

    public GroupInputCodec GroupInputCodec
    {
        get
        {
            // The distinct codecs requested by the direct children decide the group's value.
            List<ForceInputCodec> desiredCodecs = [.. Children.Select(x => x.ForceInputCodec).Distinct()];

            // No children gives Auto, one shared value is cast across to the matching group value,
            // and differing values give Multiple.
            return desiredCodecs.Count switch
            {
                0 => GroupInputCodec.Auto,
                1 => (GroupInputCodec)desiredCodecs[0],
                _ => GroupInputCodec.Multiple
            };
        }
        set
        {
            // Multiple names no single codec, so it is ignored; any other value goes through
            // ForceInputCodec, which passes it to each child.
            if (value != GroupInputCodec.Multiple)
            {
                ForceInputCodec = (ForceInputCodec)value;
            }
        }
    }
    
    [JsonIgnore]
    public override double? InputFrameRate
    {
        get => base.InputFrameRate;
        set
        {
            // The group stores the rate and passes it to every child; nested groups pass it on in turn.
            base.InputFrameRate = value;

            foreach (var file in Children)
            {
                file.InputFrameRate = value;
            }
        }
    }

    
    [JsonProperty(PropertyName = nameof(SortName))]
    public string? SortName
    {
        get => _SortName;
        set => SetProperty(ref _SortName, value);
    }
    
    [JsonProperty(PropertyName = nameof(Name))]
    public override string? Name
    {
        // A null name reads as an empty string.
        get => _Name ?? string.Empty;
        set => SetProperty(ref _Name, value);
    }
    private string? _Name;
    
    
    /// <summary>
    /// Used by JSON deserialization; it passes no services, so the base constructor falls back to
    /// the default weak reference messenger.
    /// </summary>
    [JsonConstructor]
    private FileGroupInputNode() : this((IPreProcessFileService?)null, (IMessenger?)null)
    { }
    
    public FileGroupInputNode(IPreProcessFileService? preProcessFileService, IMessenger? messenger)
        : base(messenger ?? WeakReferenceMessenger.Default)
    {
        _PreProcessFileService = preProcessFileService;
        Children = [];
        // Registered here so that any later addition or removal of a child triggers the
        // notifications below.
        Children.CollectionChanged += ChildrenCollectionChanged;
        Messenger.Register<GroupChildrenChangedMessage>(this);
    }

    /// <summary>
    /// Goes through the private constructor, so this node is built without a preprocessing service.
    /// </summary>
    public FileGroupInputNode(string name, string? sortName = null) : this()
    {
        Name = name;
        SortName = sortName ?? string.Empty;
    }
    
    private void ChildrenCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Clears the current selection by sending an empty list.
        Messenger.Send(new UnselectNodesMessage([]));
        
        // The matching outputs are copied to a list before each one is told its inputs changed.
        Outputs?
            .OfType<IWatchInputsChanged>()
            .ToList()
            .ForEach(output => output.InputsChanged());
        
        Messenger.Send(new GroupChildrenChangedMessage(this));
    }

    // When something (like Camera Data Extraction, etc) adds itself to us, we need to propagate that to our outputs.
    void IRecipient<GroupChildrenChangedMessage>.Receive(GroupChildrenChangedMessage message)
    {
        // Only messages about a direct child are handled; rebroadcasting with this group lets its
        // own parent group react in turn.
        if (!Children.Contains(message.GroupNode))
        {
            return;
        }
        
        Outputs?
            .OfType<IWatchInputsChanged>()
            .ToList()
            .ForEach(output => output.InputsChanged());
        
        Messenger.Send(new GroupChildrenChangedMessage(this));
    }

    IEnumerable<INode> IHaveChildNodes.Children => Children;
    
    protected override INodeData CreateData()
    {
        // Data is built from the recursive file list, so files inside nested groups appear in one
        // flat list; results that are not file data are dropped.
        return new FileGroupInputNodeData(
            this,
            Name,
            ForceInputCodec,
            InputFrameRate,
            OutputTypes,
            NodeMetadata,
            Files(true)
                .Select(x => x.GetData())
                .OfType<BaseFileInputNodeData>()
                .ToList(),
            State,
            PreviewImage
        );
    }
    
    protected override async Task OnShowSettings(NodeSettingsTab selected)
    {
        // The codec is captured before the dialog so preprocessing runs only when the dialog
        // changes it to Transcoded.
        GroupInputCodec previousDesiredCodec = GroupInputCodec;

        await base.OnShowSettings(selected);

        if (GroupInputCodec != previousDesiredCodec && GroupInputCodec == GroupInputCodec.Transcoded)
        {
            await _PreProcessFileService!.PreProcessFileOption(this, ForceInputCodec, CancellationToken.None);
        }
    }
    
    public override async Task LoadNodeData(IFileLoader fileLoader, IMetadataService metadataService)
    {
        await base.LoadNodeData(fileLoader, metadataService).ConfigureAwait(false);

        // After the base load, each direct child loads concurrently from a snapshot of the
        // collection; nested groups load their own children the same way.
        await Parallel.ForEachAsync(Children.ToList(), async (file, _) =>
        {
            await file.LoadNodeData(fileLoader, metadataService);
        });
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        
        // Offset time is copied to each child after the base change notification has run.
        if (e.PropertyName == nameof(OffsetTime))
        {
            Children.ForEach(file => file.OffsetTime = OffsetTime);
        }
    }

    protected override DialogViewModel GetDialogViewModel(NodeSettingsTab selected)
    {
        // The settings dialog is resolved from the service locator and bound to this node and the
        // requested tab.
        FileGroupNodeSettingsViewModel viewModel = Locator.GetRequiredService<FileGroupNodeSettingsViewModel>();
        viewModel.Node = this;
        viewModel.Selected = selected;
        return viewModel;
    }
}
