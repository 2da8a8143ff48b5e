/*
 * Base view model for graph nodes that share messaging, position, input and output links and a
 * settings dialog. Each subclass supplies CreateData, which GetData exposes, and says whether
 * settings are shown. Any edit to the Inputs collection triggers InputsChanged, which refreshes
 * this node and every BaseNode among its descendants with their own inputs. Only members marked
 * JsonProperty are serialized, because of the opt-in setting.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Settings;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using LicenseFeature=INPUT.Lib.Common.Licensing.LicenseFeature;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
public abstract partial class
    BaseNode : ObservableObject, IMiddleNode, IWatchInputsChanged
{
    private readonly ObservableCollection<INode> _Inputs = [];

    /// <summary>
    /// Falls back to the shared weak-reference messenger, so nodes built without arguments all send
    /// on the same channel.
    /// </summary>
    protected BaseNode() : this(WeakReferenceMessenger.Default)
    {
    }

    protected BaseNode(IMessenger messenger)
    {
        Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));

        // Attached here so that any later add or remove on Inputs reaches this node and its
        // descendants.
        _Inputs.CollectionChanged += OnInputsCollectionChanged;
    }

    public abstract bool ShowSettings { get; }

    protected abstract INodeData
        CreateData();

    protected IMessenger Messenger
    {
        get;
    }

    [JsonProperty(PropertyName = nameof(DesiredLocation))]
    public Point DesiredLocation
    {
        get; set;
    }

    [JsonProperty(PropertyName = nameof(Inputs))]
    public IList<INode> Inputs
    {
        get => _Inputs;
        set
        {
            // The handler is detached during the bulk replace, so Clear and AddRange raise no
            // per-item refresh. Only this node's OnInputsChanged then runs, once, with the new
            // list, and descendants are not walked.
            _Inputs.CollectionChanged -= OnInputsCollectionChanged;
            _Inputs.Clear();
            _Inputs.AddRange(value);
            _Inputs.CollectionChanged += OnInputsCollectionChanged;
            OnInputsChanged(value);
        }
    }

    internal bool IsDuplicating
    { get; set; }

    public virtual NodeDataTypes OutputTypes { get; }

    [JsonProperty(PropertyName = nameof(Output))]
    public INode Output
    { get; set; }

    [RelayCommand]
    private void Duplicate()
    {
        // Only sends the request on the messenger; this node does not create the copy itself.
        Messenger.Send(new DuplicateNodeMessage(this));
    }

    [RelayCommand]
    protected virtual async Task OnShowSettings()
    {
        var t = Locator.GetRequiredService<ITelemetry>();
        var ds = Locator.GetRequiredService<IDialogService>();
        var vm = Locator.GetRequiredService<NodeSettingsDialogViewModel>();
        // Tracked under the page name "BaseNodeOnShowSettings".
        t.TrackPageView(nameof(BaseNode) + nameof(OnShowSettings));
        // Must be set before the dialog opens so the dialog view model edits this node.
        vm.Node = this;
        // ConfigureAwait(false) means any code added after this await may not run on the UI
        // thread.
        await ds.ShowDialog(vm).ConfigureAwait(false);
    }

    private void OnInputsCollectionChanged(object sender, EventArgs e)
    {
        ((IWatchInputsChanged)this).InputsChanged();
    }

    /// <summary>
    /// Hook for subclasses; it receives the node's current input list.
    /// </summary>
    protected virtual void OnInputsChanged(IList<INode> newInputs)
    {
    }

    public INodeData GetData() => CreateData();

    void IWatchInputsChanged.InputsChanged()
    {
        OnInputsChanged(Inputs);
        // Each descendant BaseNode is refreshed with its own Inputs, not with this node's list.
        this.GetAllDescendantNodes().OfType<BaseNode>().ForEach(static x => x.OnInputsChanged(x.Inputs));
    }
}
