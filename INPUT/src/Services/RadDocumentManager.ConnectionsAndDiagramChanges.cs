/*
 * Keeps diagram connections and shapes tied to document paragraphs and reports diagram edits to
 * listeners. When a span moves, RelocateConnections reads the span's new top from the event args
 * and may lower it so that the connections linked to that span still fit on the page. It then
 * shifts each of those connections to that height. Page tests clamp an item to the page and
 * compare it with one page's rectangle. Item-change, edit and property handlers all raise
 * DiagramChanged, and handlers are attached to new items and removed from old ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using INPUT.Interfaces;
using INPUT.Models;
using INPUT.Utilities;
using INPUT.ViewModels.Tabs.Tools;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Model;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;

namespace INPUT.Services;

public partial class RadDocumentManager : IRadDocumentManager
{
    private void RelocateConnections(Span span, SpanLocationChangedEventArgs spanLocationChangedEventArgs)
    {
        Rect? connectionBounds;
        int distanceFromEdgeOfPage;
        ConnectionAnchorInformation? connectionAnchorInformation;
        
        // Only connections whose id has an AllConnectionInfos entry tied to this span's tag are
        // moved; a null Diagram gives an empty loop.
        foreach (var connection in ((IGraph?) Diagram)?.Connections.Where(x =>
            AllConnectionInfos.Any(y => y.Connection.Id == x.Id && y.RelatedSpanId == span.Tag)) ??
            Array.Empty<IConnection>())
        {
            connectionBounds = connection.Bounds;

            distanceFromEdgeOfPage = GetDistanceToEndOfPage(new Point(0,spanLocationChangedEventArgs.NewTop));
            
            // SingleOrDefault throws if two infos share the connection id.
            connectionAnchorInformation = AllConnectionInfos.SingleOrDefault(x=>x.Connection.Id == connection.Id);
            
            // Using the bigger distance between start and end, to check if the corresponding entire connection, can still pe placed on the page
            // in case the start is at the top and the end is at the bottom. 
            

            if (connectionAnchorInformation == null)
            {
                continue;
            }
            double difference = Math.Max(connectionAnchorInformation.StartDifference, connectionAnchorInformation.EndDifference);
            // Example: NewTop 900, 100 left to the page end, height 80, difference 40; 120 exceeds
            // 100, so NewTop becomes 900+100-80-40-1 = 879. The change is written back to the
            // event args, so later connections and the caller see the lowered top.
            if (connectionBounds.Value.Height + difference > distanceFromEdgeOfPage)
            {
                spanLocationChangedEventArgs.NewTop = spanLocationChangedEventArgs.NewTop + distanceFromEdgeOfPage - connectionBounds.Value.Height -
                                                          difference - 1;
            }

            // Both ends first take the span's top, then get their stored offsets from it, so the
            // connection keeps its shape relative to the paragraph.
            var startPoint = connection.StartPoint;
            startPoint.Y = spanLocationChangedEventArgs.NewTop;
            var endPoint = connection.EndPoint;
            endPoint.Y = spanLocationChangedEventArgs.NewTop;
            
            var offsetStart = GetOffsetForConnection(startPoint);
            var offsetEnd = GetOffsetForConnection(endPoint);
            
            startPoint.Y += connectionAnchorInformation.StartDifference + offsetStart;
            endPoint.Y += connectionAnchorInformation.EndDifference + offsetEnd;
            
            connection.MoveToPosition(startPoint, endPoint);
        }
    }
    
    /// <summary>
    /// Finds the paragraph nearest to the given point on the page.
    /// </summary>
    /// <param name="p"> the point to look up. </param>
    /// <returns> the first paragraph below the point when it lies in the top margin,
    /// otherwise the last paragraph above it; the first paragraph if none matches. </returns>
    private Span? FindNearestSpan(Point p)
    {
        SetInitialParagraphTag();

        #region snippet_GettingParagraphs

        IList<Span> spans = FormattingSymbolLayoutBoxParagraphSpansOrderedByTop?.ToArray() ?? Array.Empty<Span>();

        #endregion snippet_GettingParagraphs

        #region snippet_FindingTheParagraphToRelocate
            
        // In the top margin the first paragraph whose start symbol starts at or below the point is
        // taken; elsewhere, the last one starting at or above it.
        var span = p.IsInTopMargin(Editor?.Document) 
            ? spans.FirstOrDefault(x => x.GetLayoutBoxParagraphStartFormattingSymbolBounds()!.Value.Top >= p.Y) :
            spans.LastOrDefault(x => x.GetLayoutBoxParagraphStartFormattingSymbolBounds()!.Value.Top <= p.Y);
        
        if (span != null)
        {
            return span;
        }

        // Falls back to the first paragraph when no paragraph matches, for example when the point
        // lies above every paragraph outside the top margin; an empty list gives null.
        return spans.FirstOrDefault();
        #endregion snippet_FindingTheParagraphToRelocate
        
    }
    
    private bool IsConnectionOnPage(IConnection connection, int page)
    {
        if (Editor == null || Diagram == null)
        {
            return false;
        }
        var height = SectionDefaultPageSizeHeight;

        // Page n starts at n*(height+spacing); with height 1000 and spacing 20, page 2 spans 2040
        // to 3040.
        Rect pageBounds = new Rect(0, page * height + page * RadDocumentPageSpacing, Diagram.Width, height);
        double width = Editor.Document.SectionDefaultPageSize.Width;

        // Starts are clamped to non-negative values and ends to the page width and bottom before
        // the bounds test.
        var rectangle = new RadDiagramConnection
        {
            StartPoint = new Point(Math.Max(0, connection.StartPoint.X), Math.Max(0, connection.StartPoint.Y)),
            EndPoint = new Point(Math.Min(width, connection.EndPoint.X), Math.Min(pageBounds.Bottom, connection.EndPoint.Y))
        };

        return DiagramUtils.IsConnectionInsideBounds(rectangle, pageBounds);
    }
    
    private bool IsShapeOnPage(IShape shape, int page)
    {
        if (Editor == null || Diagram == null)
        {
            return false;
        }
        
        var height = SectionDefaultPageSizeHeight;
        Rect pageBounds = new Rect(0, page * height + page * RadDocumentPageSpacing, Diagram.Width, height);
        double width = Editor.Document.SectionDefaultPageSize.Width;
        // Position is clamped to non-negative values and size is capped at the page size, so an
        // oversized shape is tested at page size.
        var rectangle = new RadDiagramShape
        {
            X = Math.Max(0, shape.Bounds.X),
            Y = Math.Max(0, shape.Bounds.Y),
            Height = Math.Min(shape.Height, height),
            Width = Math.Min(shape.Width, width)
        };

        return DiagramUtils.IsDiagramItemInsideBounds(rectangle, pageBounds);
    }

    private void Diagram_ItemsChanged(object sender, DiagramItemsChangedEventArgs e)
    {
        // New items get edit and property handlers, and removed items lose them, so removed items
        // stop raising DiagramChanged.
        foreach (var item in e.NewItems.OfType<RadDiagramItem>())
        {
            item.PreviewEndEdit += Shape_PreviewEndEdit;
            item.PropertyChanged += Shape_PropertyChanged;
        }

        foreach (var item in e.OldItems.OfType<RadDiagramItem>())
        {
            item.PropertyChanged -= Shape_PropertyChanged;
            item.PreviewEndEdit -= Shape_PreviewEndEdit;
        }
        
        // Raised after any add or remove, even when no item is a RadDiagramItem.
        DiagramChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler? DiagramChanged;

    private void Shape_PreviewEndEdit(object sender, RadRoutedEditEventArgs e)
    {
        if (e.Source is not ContentControl input)
        {
            return;
        }

        var contentControl = input;

        // A finished edit that leaves the content equal to the current content raises nothing.
        if (e.EditedContent == contentControl.Content)
        {
            return;
        }
        
        DiagramChanged?.Invoke(this, EventArgs.Empty);
    }

    private void Shape_PropertyChanged(object sender, PropertyEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Size changes alone do not count as diagram changes; every other property does.
            case "Width":
            case "Height":
                break;
            default:
                DiagramChanged?.Invoke(this, EventArgs.Empty);
                break;
        }
    }

    /// <summary>
    /// Empties both the main and drawing diagrams; a null diagram is skipped.
    /// </summary>
    private void ClearDiagrams()
    {
        ((IGraph?) Diagram)?.Items.Clear();
        
        ((IGraph?) DrawingDiagram)?.Items.Clear();
    }

    /// <summary>
    /// Returns true only when no paragraph in AllParagraphs carries the related span id; an empty
    /// AllParagraphs gives true.
    /// </summary>
    private bool IsAnchored(ShapeAnchorInformation x)
    {
        return AllParagraphs.All(y => y.Tag != x.RelatedSpanId);
    }
    
    private bool IsAnchored(ConnectionAnchorInformation x)
    {
        return AllParagraphs.All(y => y.Tag != x.RelatedSpanId);
    }

    /// <summary>
    /// A null shape gives false.
    /// </summary>
    internal static bool IsImage(IShape? x) => x?.Content is Image;
}
