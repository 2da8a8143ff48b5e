/*
 * Code-behind for the interrogate timeline. It picks visual states from two inputs: the node's
 * data type and the control's rendered width. While loaded, it listens for NodeSettingsUpdated
 * messages and refreshes the timestamp label's multibinding when a capture-time setting changes on
 * the tab's current file node. Registration is tied to Loaded and Unloaded, so the control only
 * receives messages while it is in the visual tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using CommunityToolkit.Mvvm.Messaging;

using INPUT.Lib;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Settings;
using INPUT.ViewModels.Tabs;

namespace INPUT.Views.Interrogate;

public partial class InterrogateTimeline : IRecipient<NodeSettingsUpdated>
{
    /// <summary>
    /// Defaults to false and has no change callback here.
    /// </summary>
    public static readonly DependencyProperty IsFloatingProperty = DependencyProperty.Register(
      nameof(IsFloating),
      typeof(bool),
      typeof(InterrogateTimeline),
      new PropertyMetadata(defaultValue: false));

    public bool IsFloating
    {
        get => (bool)GetValue(IsFloatingProperty);
        set => SetValue(IsFloatingProperty, value);
    }

    public static readonly DependencyProperty NodeTypeProperty = DependencyProperty.Register(
        nameof(NodeType),
        typeof(NodeDataTypes),
        typeof(InterrogateTimeline),
        new PropertyMetadata(
            defaultValue: default(NodeDataTypes),
            propertyChangedCallback: OnNodeTypeChanged));

    public NodeDataTypes NodeType
    {
        get => (NodeDataTypes)GetValue(NodeTypeProperty);
        set => SetValue(NodeTypeProperty, value);
    }

    /// <summary>
    /// The order of the checks sets precedence, so a value flagged both Video and Audio goes to the
    /// Video state. If none of the three flags is set, no state change happens and the previous
    /// state stays.
    /// </summary>
    static void OnNodeTypeChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        if (d is not InterrogateTimeline tv
            || e.NewValue is not NodeDataTypes nt)
            return;

        string? state = null;
        if (nt.HasFlag(NodeDataTypes.Video))
            state = nameof(Video);

        else if (nt.HasFlag(NodeDataTypes.Audio))
            state = nameof(Audio);

        else if (nt.HasFlag(NodeDataTypes.Image))
            state = nameof(Image);

        if (state is not null)
            VisualStateManager.GoToState(tv, state, true);
    }

    public InterrogateTimeline()
    {
        InitializeComponent();
        // This guard is needed because Loaded can fire more than once, and registering the same
        // recipient twice with the messenger throws.
        Loaded += (_, _) =>
        {
            if (!WeakReferenceMessenger.Default.IsRegistered<NodeSettingsUpdated>(this))
            {
                WeakReferenceMessenger.Default.Register(this);
            }
        };

        // Unloaded removes the registration, and a later Loaded adds it back.
        Unloaded += (_, _) =>
        {
            WeakReferenceMessenger.Default.Unregister<NodeSettingsUpdated>(this);
        };
    }

    void IRecipient<NodeSettingsUpdated>.Receive(NodeSettingsUpdated message)
    {
        // All four conditions must hold before the refresh runs. Edits to other nodes or other
        // properties are ignored.
        if (message.Node is IHaveDateMetadata
            && message.ChangedProperties.Any(p => p.PropertyName is "CaptureTime" or "ShowApproximateCaptureTime")
            && DataContext is InterrogateTabViewModel vm
            && message.Node == vm.CurrentFileNode)
        {
            // Queues the refresh on the control's dispatcher instead of running it inside the
            // messenger call.
            Dispatcher.BeginInvoke(new Action(InvalidateTimestampLabel));
        }
    }

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        ArgumentNullException.ThrowIfNull(sizeInfo);
        base.OnRenderSizeChanged(sizeInfo);

        // Width decides the state: 900 gives Normal, 780 gives Compact and 650 gives Minimal.
        // Exactly 860 counts as Normal.
        const double largeSize = 860;
        const double mediumSize = 700;

        string state;
        if (sizeInfo.NewSize.Width >= largeSize)
            state = nameof(Normal);
        else if (sizeInfo.NewSize.Width >= mediumSize)
            state = nameof(Compact);
        else
            state = nameof(Minimal);

        VisualStateManager.GoToState(this, state, true);
    }

    /// <summary>
    /// Forces the label's content multibinding to re-read its sources, so the changed capture-time
    /// settings show up. Nothing happens if no multibinding is set.
    /// </summary>
    void InvalidateTimestampLabel()
    {
        var binding = BindingOperations.GetMultiBindingExpression(TimestampLabel, ContentControl.ContentProperty);
        if (binding is null)
            return;

        binding.UpdateTarget();
    }
}
