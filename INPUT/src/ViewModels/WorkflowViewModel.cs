using System.Collections.Specialized;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using INPUT.Extensions;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;

using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;
using INPUT.Lib;

namespace INPUT.ViewModels;


/// <summary>
/// Only members marked JsonProperty are serialized, so ReadOnly, IsDefault, IsModified and
/// MruSortOrder are not persisted.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class WorkflowViewModel : ObservableRecipient, ICloneable
{
    [JsonProperty(PropertyName = "name")]
    private string _Name = null!;

    public       string Name { get => _Name; set => SetProperty(ref _Name, value); }

    [JsonProperty(PropertyName = "PersistenceId")]
    public Guid PersistenceId { get; set; } = Guid.NewGuid();

    [JsonProperty(PropertyName = "BelongToMacroblockAnalysis")]
    private bool _BelongToMacroblockAnalysis = false;

    public bool BelongToMacroblockAnalysis { get => _BelongToMacroblockAnalysis; set => SetProperty(ref _BelongToMacroblockAnalysis, value); }
    public virtual bool IsValid => !(string.IsNullOrEmpty(Name));


    private bool _ReadOnly  = false;
    public  bool ReadOnly { get => _ReadOnly; set => SetProperty(ref _ReadOnly, value); }

    private bool _IsDefault = false;
    public  bool IsDefault { get => _IsDefault; set => SetProperty(ref _IsDefault, value); }

    /// <summary>
    /// Indicates whether this workflow has been modified since last loaded / saved.
    /// </summary>
    private bool _IsModified = false;
    public  bool IsModified { get => _IsModified; set => SetProperty(ref _IsModified, value); }

    [JsonProperty(PropertyName = "Nodes")]
    public ObservableCollection<INode> Nodes { get; set; } = [];

    /// <summary>
    /// Sort order for items in MRU list. -1 means it is not in the list.
    /// </summary>
    private int _MruSortOrder = -1;
    public  int MruSortOrder { get => _MruSortOrder; set => SetProperty(ref _MruSortOrder, value); }

    public WorkflowViewModel(IMessenger messenger) : base(messenger)
    {
        // Mark this workflow as changed if the Nodes collection has changed (or any nodes have changed).
        this.Nodes.CollectionChanged += Nodes_CollectionChanged;

        // Any settings update for a node in this workflow marks it modified. The handler receives
        // the recipient as x, so it holds no closure over this.
        Messenger.Register<WorkflowViewModel, NodeSettingsUpdated>(this, (x, m) =>
        {
            // Contains uses reference or Equals comparison, so only nodes held in this collection
            // count.
            if (x.Nodes.Contains(m.Node))
            {
                x.IsModified = true;
            }
        });
    }

    /// <summary>
    /// Covers add, remove, move and reset alike, but only on collections it is attached to: the
    /// one built in the constructor and the one set by Clone. Replacing Nodes leaves the new
    /// collection unwatched.
    /// </summary>
    private void Nodes_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        IsModified = true;
    }

    public object Clone()
    {
        // Setting Name in the initializer raises a property change but does not touch IsModified.
        // That flag is copied afterwards.
        var workflow = new WorkflowViewModel(Messenger!)
        {
            Name = Name,
        };

        // Clone our list
        var nodes = new ObservableCollection<INode>();
        // Shallow copy: the clone shares the same INode instances. Edits to a node mark both
        // workflows modified through the messenger.
        foreach (var n in Nodes)
            nodes.Add(n);

        workflow.Nodes            = nodes;
        nodes.CollectionChanged  += workflow.Nodes_CollectionChanged;
        // Guid.Empty separates the copy from the original's persisted identity. IsDefault and
        // BelongToMacroblockAnalysis are not copied and keep their default false.
        workflow.PersistenceId    = Guid.Empty;
        workflow.IsModified       = this.IsModified;
        workflow.ReadOnly         = this.ReadOnly;
        workflow.MruSortOrder     = this.MruSortOrder;

        return workflow;
    }


    public static WorkflowViewModel CreateDefault()
    {
        // Resolved from the service locator, so the locator must be configured before this is
        // called.
        var localizer = Locator.GetRequiredService<Properties.ILocalizer>();

        return new(Locator.GetRequiredService<IMessenger>())
        {
            Name       = localizer.GetString(Properties.LocalizationKey.Workflow_DefaultWorkflowName_Text)!,
            IsDefault  = true,
        };
    }
}
