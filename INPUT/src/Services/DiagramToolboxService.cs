/*
 * Holds a Telerik diagram gallery collection and restyles it: initialization swaps in a fresh
 * collection, then paints the shapes in its first three galleries with one fill, stroke and border
 * while keeping toolbox tiles transparent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using INPUT.Interfaces;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.Diagrams.Extensions;

namespace INPUT.Services
{
    public class DiagramToolboxService : IDiagramToolboxService
    {
        private HierarchicalGalleryItemsCollection _DiagramToolboxItems = new();
        /// <summary>
        /// Each read builds a new List, so adding or removing entries there leaves the stored
        /// collection unchanged.
        /// </summary>
        public List<Gallery> DiagramToolboxItems => _DiagramToolboxItems.ToList();

        public void InitializeDiagramToolBoxItems()
        {
            // Clearing first means the styling lands on the newly created collection.
            ClearDiagramToolboxItems();
            LoadToolBox();
        }

        public void ClearDiagramToolboxItems()
        {
            _DiagramToolboxItems = new HierarchicalGalleryItemsCollection();

        }

        public void LoadToolBox(Color? backgroundColor = null, Color? borderColor = null, double? borderWidth = null)
        {
            // Null arguments fall back to a transparent fill, red outline and width 3.0, so
            // LoadToolBox() draws red three-unit borders.
            backgroundColor ??= Colors.Transparent;
            borderColor ??= Colors.Red;
            borderWidth ??= 3.0;

            // Grab the first 3 categories
            foreach (var gallery in _DiagramToolboxItems.Take(3))
            {
                foreach (var item in gallery.Items)
                {
                    // Set background on the SHAPE element, not the toolbox item
                    item.Shape.Background = new SolidColorBrush(backgroundColor.Value);
                    // Stroke and border get the same brush color and width.
                    item.Shape.Stroke = new SolidColorBrush(borderColor.Value);
                    item.Shape.BorderBrush = new SolidColorBrush(borderColor.Value);
                    item.Shape.BorderThickness = new Thickness(borderWidth.Value);
                    item.Shape.StrokeThickness = borderWidth.Value;

                    // Keep toolbox item itself transparent
                    item.ToolboxItemBackground = new SolidColorBrush(Colors.Transparent);
                }
            }
        }
    }
}
