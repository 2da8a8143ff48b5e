using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Diagram.DiagramDesigner;

/// <summary>
/// The canvas the workflow's nodes and links are drawn on. It shows the nodes of the
/// <see cref="IDiagramDataSource"/> it is bound to and records links drawn by the user in the nodes'
/// inputs.
/// </summary>
public class DesignerCanvas : Canvas, IConnectorLocator
{
    private const double ItemSpacing = 24;

    /// <summary>
    /// Raised on the canvas when a link was added.
    /// </summary>
    public static RoutedCommand ConnectionChanged { get; } = new(nameof(ConnectionChanged), typeof(DesignerCanvas));

    public SelectionService SelectionService { get; } = new();

    /// <summary>
    /// Adds the view of an input node; set by the page hosting the canvas.
    /// </summary>
    public AddInputItem? AddInputItem { get; set; }

    public IEnumerable<Connection> Connections => Children.OfType<Connection>();

    public event EventHandler? PositionChanged;

    public DesignerCanvas()
    {
        DataContextChanged += OnDataContextChanged;
    }

    /// <summary>
    /// Wraps a new view of type <typeparamref name="T"/> for the node in a designer item and places
    /// it below the items already on the canvas, at the side the view asks for.
    /// </summary>
    public IDiagramItem AddItem<T>(INode node, bool allowAutoConnect = false) where T : FrameworkElement, IDiagramItem, new()
    {
        T view = new() { DataContext = node };
        DiagramItem item = new() { Content = view, DataContext = node, Description = node.GetDisplayName() };

        double top = Children.OfType<DiagramItem>().Select(x => GetTop(x) + x.ActualHeight + ItemSpacing).DefaultIfEmpty(0).Max();
        SetTop(item, double.IsNaN(top) ? 0 : top);
        SetLeft(item, view.GetStartingHorizontalAlignment() == AlignmentX.Right ? Math.Max(0, ActualWidth - 200) : 0);

        Children.Add(item);
        return view;
    }

    /// <summary>
    /// Draws a link and makes the source node an input of the sink node.
    /// </summary>
    public void AddConnection(Connector source, Connector sink)
    {
        if (sink.DataContext is IHaveInputNodes target && source.DataContext is INode input && !target.Inputs.Contains(input))
        {
            target.Inputs.Add(input);
        }

        Children.Add(new Connection(source, sink));
        ConnectionChanged.Execute(null, this);
    }

    public void ResetZIndex()
    {
        foreach (UIElement child in Children)
        {
            SetZIndex(child, 0);
        }
    }

    public ConnectorInfo? Find(object source, ConnectorRoles role)
    {
        return FindConnector(source, role)?.GetInfo();
    }

    private Connector? FindConnector(object source, ConnectorRoles role)
    {
        return Descendants<Connector>(this).FirstOrDefault(x => Equals(x.DataContext, source) && x.Role.HasFlag(role));
    }

    protected override Size MeasureOverride(Size constraint)
    {
        base.MeasureOverride(constraint);

        // The canvas grows to hold every item, so a scroll viewer around it can reach them all.
        Size size = new();
        foreach (UIElement element in InternalChildren)
        {
            double left = GetLeft(element);
            double top = GetTop(element);
            size.Width = Math.Max(size.Width, (double.IsNaN(left) ? 0 : left) + element.DesiredSize.Width);
            size.Height = Math.Max(size.Height, (double.IsNaN(top) ? 0 : top) + element.DesiredSize.Height);
        }

        PositionChanged?.Invoke(this, EventArgs.Empty);
        return size;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is IDiagramDataSource oldSource)
        {
            oldSource.PropertyChanged -= OnDataSourcePropertyChanged;
        }

        if (e.NewValue is IDiagramDataSource newSource)
        {
            newSource.PropertyChanged += OnDataSourcePropertyChanged;
        }

        Rebuild();
    }

    private void OnDataSourcePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IDiagramDataSource.Nodes))
        {
            Dispatcher.Invoke(Rebuild);
        }
    }

    /// <summary>
    /// Shows one view per node of the data source and a link for every input a node already has.
    /// </summary>
    private void Rebuild()
    {
        SelectionService.ClearSelection();
        Children.Clear();

        if (DataContext is not IDiagramDataSource { Nodes: IEnumerable nodes })
        {
            return;
        }

        List<INode> all = nodes.OfType<INode>().ToList();
        foreach (INode node in all)
        {
            _ = node switch
            {
                IInputNode input => AddInputItem?.Invoke(input, false),
                IOutputNode => AddItem<OutputNode>(node),
                _ => AddItem<DiagramNode>(node),
            };
        }

        UpdateLayout();

        foreach (IHaveInputNodes target in all.OfType<IHaveInputNodes>())
        {
            if (FindConnector(target, ConnectorRoles.Sink) is not { } sink)
            {
                continue;
            }

            foreach (INode input in target.Inputs)
            {
                if (FindConnector(input, ConnectorRoles.Source) is { } source)
                {
                    Children.Add(new Connection(source, sink));
                }
            }
        }
    }

    private static IEnumerable<T> Descendants<T>(DependencyObject parent) where T : DependencyObject
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            if (child is T match)
            {
                yield return match;
            }

            foreach (T descendant in Descendants<T>(child))
            {
                yield return descendant;
            }
        }
    }
}
