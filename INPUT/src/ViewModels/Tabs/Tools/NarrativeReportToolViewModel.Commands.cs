/*
 * Holds the command handlers and color-change hooks for the narrative report editor. These cover
 * page add and delete, thumbnail refresh, template saving, text formatting on the selected shape,
 * shape grouping, arrow, shape and page styling, and PDF generation. Each [RelayCommand] method
 * becomes a generated command, and each [ObservableProperty] field becomes a property whose
 * On...Changed hook runs after the setter. The commands share PageCollection,
 * SelectedNewEditDiagram, SelectedThumbnailIndex, _LastFontSize and _IsGeneratingFinalPdf. Most
 * color commands first record a color that is not yet listed into the narrative color list and
 * save settings, then push the color onto the diagram.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.NarrativeReport;
using System.ComponentModel;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows;
using Telerik.Windows.Controls.ImageEditor;
using System.Windows.Media.Effects;

namespace INPUT.ViewModels.Tabs.Tools
{
    public partial class NarrativeReportToolViewModel : ObservableRecipient,
        IRecipient<InputRemovedMessage>, IRecipient<NewProjectMessage>, IRecipient<RemoveAppendPdfItemMessage>
    {
        /// <summary>
        /// Current page background color; ChangePageBackgroundColor sets it, and SaveTemplate
        /// re-applies it once the template dialog closes.
        /// </summary>
        [ObservableProperty]
        private Color _pageBackgroundColor;

        /// <summary>
        /// Position of the selected page in PageCollection; AddPage and DeletePage move it, and its
        /// change hook scrolls the editor.
        /// </summary>
        [ObservableProperty]
        private int _selectedThumbnailIndex;
        /// <summary>
        /// Runs after the generated setter changes the index, so every selection change passes
        /// through here before the flag is reset.
        /// </summary>
        partial void OnSelectedThumbnailIndexChanged(int value)
        {
            // While _IsAutomaticScroll is set, the scroll offset is left alone, so a selection
            // change raised during that state does not move the viewer.
            if (!_IsAutomaticScroll)
            {
                // Jumps the viewer to the vertical start of the newly selected page.
                ScrollViewerVerticalOffset = GetVerticalStartForPage(value);
            }
            // Called in both branches, after the check above has used the flag.
            ResetAutomaticScroll();
        }

        [ObservableProperty]
        private Color _arrowBorderColor;
        /// <summary>
        /// A new SolidColorBrush is built from the color on every change, so anything bound to
        /// ArrowBorderBrush picks up the new brush.
        /// </summary>
        partial void OnArrowBorderColorChanged(Color value)
        {
            ArrowBorderBrush = new SolidColorBrush(value);
        }

        [ObservableProperty]
        private Color _arrowBackgroundColor;
        /// <summary>
        /// Keeps ArrowBackgroundBrush in step with the color in the same way as the border hook.
        /// </summary>
        partial void OnArrowBackgroundColorChanged(Color value)
        {
            ArrowBackgroundBrush = new SolidColorBrush(value);
        }

        [ObservableProperty]
        private Color _shapeBorderColor;
        /// <summary>
        /// Keeps ShapeBorderBrush in step with ShapeBorderColor; ChangeShapesBorderColor also
        /// assigns the brush directly.
        /// </summary>
        partial void OnShapeBorderColorChanged(Color value)
        {
            ShapeBorderBrush = new SolidColorBrush(value);
        }        

        [ObservableProperty]
        private Color _shapeBackgroundColor;
        /// <summary>
        /// Keeps ShapeBackgroundBrush in step with ShapeBackgroundColor whenever the color property
        /// changes.
        /// </summary>
        partial void OnShapeBackgroundColorChanged(Color value)
        {
            ShapeBackgroundBrush = new SolidColorBrush(value);
        }

        /// <summary>
        /// Removes the active page and selects a neighbouring one, or blanks the page in place when
        /// it is the only one left.
        /// </summary>
        [RelayCommand]
        private async Task DeletePage()
        {
            PageViewModel? currentPage = GetActivePageViewModel();

            // With no active page there is nothing to delete and the collection is left untouched.
            if(currentPage == null)
            {
                return;
            }

            if(PageCollection.Count == 1) //Can't remove the last remaining page, so we just replace it with another empty one
            {
                // Replacement page with empty shape and connection collections and a white
                // background, with its thumbnail rendered from the default diagram so the strip
                // does not show an empty image.
                PageViewModel newPage = new PageViewModel(new DiagramShapeCollection(), new DiagramConnectionCollection(), null, 0, true, true, Colors.White)
                {
                    ThumbnailBitmapSource = await GenerateDefaultPreviewThumbnail(GetDefaultDiagram())
                };

                // Swapping by index keeps the collection at exactly one item, so it is never empty
                // even for a moment.
                int removeIndex = PageCollection.IndexOf(currentPage);

                PageCollection[removeIndex] = newPage;

                NotifyPageCollectionChange();

                // After the swap, the editor diagram is forced back to its fixed page size.
                Force1280X720(SelectedNewEditDiagram);
                return;
            }

            //E.G. if we are on page 1 of 5 and press delete, we want to head over to and select page 2, so that page
            int index = PageCollection.IndexOf(currentPage);

            // The neighbour is selected before RemoveAt, while the deleted page still sits at
            // index. For example, with 5 pages, deleting index 4 selects 3, and deleting index 1
            // selects 2.
            if (index == PageCollection.Count - 1)
            {
                SelectedThumbnailIndex = index - 1;
            }
            else
            {
                SelectedThumbnailIndex = index + 1;
            }

            // Removal happens only after the selection has moved off the page being deleted.
            PageCollection.RemoveAt(index);

            NotifyPageCollectionChange();
        }

        /// <summary>
        /// Rebuilds each page thumbnail from its last raw render, resized to 320x180, which is a
        /// quarter of 1280x720 in each dimension. Pages are handled one at a time in collection
        /// order.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanRefreshThumbnails))]
        private async Task RefreshThumbnails()
        {
            //Repurposed this method of doing it. Instead of using the grid to render in the background,
            //we now simply use the last image - i.e. the diagram before all these force settings - to
            //keep it simple, and to prevent mistakes between this process and what is potentially being
            //outputted, e.g. removing the shadow effects causing it to misalign with the rest of its renders
            //And since the cache image of the diagram will be resized to a quarter, it'll look the same, just
            //smaller in value.
            foreach (var pageViewModel in PageCollection)
            {
                // Pages without a render yet keep whatever thumbnail they already have.
                if(pageViewModel.RawImageRender != null)
                {
                    pageViewModel.ThumbnailBitmapSource = await ImageUtils.ResizeImageAsync(pageViewModel.RawImageRender, 320, 180);
                }
            }
        }

        /// <summary>
        /// Only text that parses as an integer changes the default size; anything else, including
        /// null, is ignored, and no range limit is applied here.
        /// </summary>
        [RelayCommand]
        private void ChangeDefaultShapeFontSize(string? fontSizeString)
        {
            if (int.TryParse(fontSizeString, out int newFontSize))
            {
                DefaultShapeFontSize = newFontSize;
            }
        }

        /// <summary>
        /// Collects two template pages and hands them to the modal push dialog. Its completion
        /// callback writes the result back and reloads the template list.
        /// </summary>
        [RelayCommand]
        private async Task SaveTemplate()
        {
            // Starts the thumbnail refresh through the generated command rather than calling the
            // method directly.
            RefreshThumbnailsCommand.Execute(null);

            PageViewModel? templateOne = null;
            PageViewModel? templateTwo = null;

            // An existing template must hold at least two page view models, since indexes 0 and 1
            // are read. Deep copies keep the template's own pages unchanged until the dialog
            // completes.
            if (SelectedTemplate != null)
            {
                templateOne = SelectedTemplate.PageViewModels[0].DeepCopy();
                templateTwo = SelectedTemplate.PageViewModels[1].DeepCopy();
            }
            else
            {
                // With no template selected, two default pages are generated; the boolean argument
                // is the only difference between the two calls.
                templateOne = await GenerateDefaultTemplatePage(false);
                templateTwo = await GenerateDefaultTemplatePage(true);
            }

            // If either page could not be produced, no dialog is shown.
            if (templateOne == null || templateTwo == null)
            {
                return;
            }

            var pushTemplateWindow = new PushTemplateWindow(templateOne, templateTwo, TemplateName)
            {
                Owner = Application.Current.MainWindow
            };

            // The dialog's DataContext is cast to PushTemplateViewModel so the completion callback
            // and the file name can be reached.
            PushTemplateViewModel vm = (PushTemplateViewModel)pushTemplateWindow.DataContext;

            // Runs only when the push view model invokes it, and takes the name the user saved
            // under.
            vm.OnCompletedCallback = () =>
            {
                TemplateName = vm.FileName;

                //Brand new template will in theory not be any use for the UI to refresh
                if (SelectedTemplate != null)
                {
                    // Writes the copies into the template, reloads the collection, and looks the
                    // template up again by name, because the selection must point at an entry of
                    // the reloaded collection.
                    SelectedTemplate.PageViewModels[0] = templateOne;
                    SelectedTemplate.PageViewModels[1] = templateTwo;

                    InitializeTemplateCollection(true);

                    SelectedTemplate = TemplateCollection.FirstOrDefault(x => x.Name == SelectedTemplate.Name);

                    SelectedTemplate?.TriggerPropertyChanged();
                }
                else
                {
                    // The null-forgiving operator assumes an active page exists at this point;
                    // that page is flagged as a template before the collection reloads.
                    PageViewModel pageView = GetActivePageViewModel()!;

                    pageView.PageIsTemplate = true;

                    InitializeTemplateCollection(true);

                    // Applies the template unstretched, using the active page's background color.
                    SelectTemplate(Stretch.None, pageView.PageBackgroundColor);
                }
            };

            // ShowDialog blocks until the window closes, so the background reset below runs only
            // afterwards.
            pushTemplateWindow.ShowDialog();

            //Returns to its previous colour after generating the temp copies
            ApplyPageBackgroundColor(PageBackgroundColor);
        }

        /// <summary>
        /// Appends a blank page (gated by CanAddNewPage) and selects it. Through the index change
        /// hook, this normally scrolls the editor to the new last page.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanAddNewPage))]
        private void AddPage()
        {
            PageCollection.Add(new PageViewModel(new DiagramShapeCollection(), new DiagramConnectionCollection(), null, 0, false, true));

            // Count - 1 is the index of the page just added.
            SelectedThumbnailIndex = PageCollection.Count - 1;

            NotifyPageCollectionChange();
        }

        /// <summary>
        /// Applies an integer font size to the text of the first selected item only; text that does
        /// not parse leaves everything unchanged.
        /// </summary>
        [RelayCommand]
        private void ChangeShapeFontSize(string? fontSize)
        {
            if (!int.TryParse(fontSize, out int fontSizeValue))
            {
                return;
            }

            //Now trigger the font size change - all good at this point
            DiagramShape shape = SelectedNewEditDiagram.SelectedItems[0];

            // A text block carries its own text, while other shapes hold their text in their first
            // child, so the change goes to whichever owns the content.
            DiagramShape shapeToApplyTo = shape.ShapeType.Name == Constants.TextBlockName ? shape : shape.Children[0];

            shapeToApplyTo.Content = InputUtils.ChangeFontSize(shapeToApplyTo.Content, fontSizeValue);
        }

        /// <summary>
        /// Resolves the chosen family through a fresh TypefaceViewModel and applies it to the first
        /// selected item's text.
        /// </summary>
        [RelayCommand]
        private void ChangeShapeFontFamily(FontFamilyInfo? fontFamilyInfo)
        {
            _TypefaceViewModel = new TypefaceViewModel();

            if (fontFamilyInfo == null)
            {
                return;
            }

            FontFamily fontFamily;

            // Any exception from the lookup or the cast ends the command quietly, with no font
            // change.
            try
            {
                fontFamily = (FontFamily)_TypefaceViewModel.FontFamilyTypefacesEntries[fontFamilyInfo];
            }
            catch (Exception ex)
            {
                return;
            }

            //Now trigger the font change - all good at this point
            DiagramShape shape = SelectedNewEditDiagram.SelectedItems[0];

            DiagramShape shapeToApplyTo = shape.ShapeType.Name == Constants.TextBlockName ? shape : shape.Children[0];

            shapeToApplyTo.Content = InputUtils.ApplyFontFamily(shapeToApplyTo.Content, fontFamily);
        }

        /// <summary>
        /// Steps the remembered font size up by one and reapplies it, capped at 24. For example, 23
        /// becomes 24 and is applied, and at 24 nothing happens. The comparison uses the value
        /// truncated to an int.
        /// </summary>
        [RelayCommand]
        private void IncreaseFontSize()
        {
            int currentFontSize = (int)_LastFontSize;
            if (currentFontSize >= 24)
            {
                return;
            }
            _LastFontSize = _LastFontSize + 1;

            ChangeShapeFontSizeCommand.Execute(_LastFontSize.ToString());
        }

        /// <summary>
        /// Mirror of IncreaseFontSize with a floor of 10: 11 becomes 10 and is applied, and at 10
        /// nothing happens.
        /// </summary>
        [RelayCommand]
        private void DecreaseFontSize()
        {
            int currentFontSize = (int)_LastFontSize;
            if (currentFontSize <= 10)
            {
                return;
            }
            _LastFontSize = _LastFontSize - 1;

            ChangeShapeFontSizeCommand.Execute(_LastFontSize.ToString());
        }

        /// <summary>
        /// Replaces the selected shapes with one NarrativeGroupedShape built from clones of them.
        /// It is enabled only when several items are selected.
        /// </summary>
        [RelayCommand(CanExecute = nameof(AreMultipleItemsSelected))]
        private void GroupShapes()
        {
            CheckClearConnectionPoints(SelectedNewEditDiagram);

            // The active page's source collection receives the group; with no active page the
            // command stops.
            PageViewModel? activePage = GetActivePageViewModel();

            if (activePage == null)
            {
                return;
            }

            DiagramShapeCollection shapeCollection = activePage.SourceDiagramShapeCollection;

            List<DiagramShape> clonedShapes = new List<DiagramShape>();

            // If any selected item is a text block, the resize loop below exits on its first pass,
            // so no shape is resized.
            bool maintainVerticalRatio = SelectedNewEditDiagram.SelectedItems.Any(x => x.ShapeType.Name == Constants.TextBlockName);

            double largestW = SelectedNewEditDiagram.SelectedItems.Max(x => x.Width);

            double largestH = SelectedNewEditDiagram.SelectedItems.Max(x => x.Height);

            // When sizes tie, First picks the earliest matching shape in selection order.
            DiagramShape largestW_Shape = SelectedNewEditDiagram.SelectedItems.First(x => x.Width == largestW);

            DiagramShape largestH_Shape = SelectedNewEditDiagram.SelectedItems.First(x => x.Height == largestH);

            double underlyingLargestWidth = largestW_Shape.Width;

            // For a text block the child's width is used instead. A zero, negative or NaN child
            // width, such as an auto-sized element, falls back to the outer width.
            if (largestW_Shape.ShapeType.Name == Constants.TextBlockName) //When dealing with textblocks, they have a weird dimension - it does not match to the underlying values
            {
                underlyingLargestWidth = largestW_Shape.Children[0].Width;

                if (underlyingLargestWidth <= 0 || double.IsNaN(underlyingLargestWidth))
                {
                    underlyingLargestWidth = largestW;
                }
            }

            double underlyingLargestHeight = largestH_Shape.Height;

            // The same child-size substitution and fallback, applied to height.
            if (largestH_Shape.ShapeType.Name == Constants.TextBlockName)
            {
                underlyingLargestHeight = largestH_Shape.Children[0].Height;

                if (underlyingLargestHeight <= 0 || double.IsNaN(underlyingLargestHeight))
                {
                    underlyingLargestHeight = largestH;
                }
            }

            //Bit of a repeat but need to get the smallest size anyway so may as well do this in one loop
            double smallestW = SelectedNewEditDiagram.SelectedItems.Min(x => x.Width);

            double smallestH = SelectedNewEditDiagram.SelectedItems.Min(x => x.Height);

            DiagramShape smallestW_Shape = SelectedNewEditDiagram.SelectedItems.First(x => x.Width == smallestW);

            DiagramShape smallestH_Shape = SelectedNewEditDiagram.SelectedItems.First(x => x.Height == smallestH);

            double[] widthAndHeight = { largestW, largestH, smallestW, smallestH, underlyingLargestWidth, underlyingLargestHeight };

            // When no text block is selected, every shape is stretched to the largest width and
            // height. For example, 100x40 and 60x80 both become 100x80.
            foreach (DiagramShape shape in SelectedNewEditDiagram.SelectedItems)
            {
                if (shape.ShapeType.Name == Constants.TextBlockName || maintainVerticalRatio) //Textblocks are too finicky when scaling and don't function well with this method
                {
                    // The array is reset to the outer sizes of the largest and smallest shapes,
                    // and the loop stops without resizing anything.
                    widthAndHeight[0] = underlyingLargestWidth = largestW_Shape.Width;
                    widthAndHeight[1] = underlyingLargestHeight = largestH_Shape.Height;
                    widthAndHeight[2] = smallestW_Shape.Width;
                    widthAndHeight[3] = smallestH_Shape.Height;

                    break;
                }

                shape.Width = largestW; //Textboxes have starange width and height constraints applied to them, so we won't shrink/expand them, instead we maintain the ratio
                shape.Height = largestH;
            }

            // Select is called on each selected connection and then on each shape before the
            // shapes are cloned.
            foreach (DiagramConnection connection in SelectedNewEditDiagram.SelectedConnections)
            {
                connection.Select();
            }

            foreach (DiagramShape diagramShape in SelectedNewEditDiagram.SelectedItems)
            {
                diagramShape.Select();

                // The cloned content is round-tripped through a FlowDocument and back to XAML, so
                // the clone gets content rebuilt from the original's text.
                DiagramShape clonedShape = (DiagramShape)diagramShape.Clone();

                clonedShape.Content = InputUtils.ConvertFlowDocumentToXaml((FlowDocument)InputUtils.ConvertXamlToFlowDocument(diagramShape.Content));

                if (clonedShape.ShapeType.Name == Constants.TextBlockName) //Texblocks need to be handled differently cus they're treated like a shape that comes with a textblock built in
                {
                    DiagramShape childShape = clonedShape.Children[0];

                    childShape.Content = InputUtils.ConvertFlowDocumentToXaml((FlowDocument)InputUtils.ConvertXamlToFlowDocument(childShape.Content));

                    // Clearing removes what the clone copied from the parent; the rebuilt text
                    // child is then added back as its only child.
                    clonedShape.Clear(); //Don't need all the connectors from the "parents" on the child

                    clonedShape.Children.Add(childShape);
                }

                clonedShapes.Add(clonedShape);

                // Each original is deleted right after its clone is taken, so only the group
                // remains on the page.
                diagramShape.Delete();
            }

            DiagramShape[] clonedShapesArray = clonedShapes.ToArray();

            // The group gets the next z-index, so it is placed above the existing shapes.
            shapeCollection.Add(new NarrativeGroupedShape(clonedShapesArray, null, GetAndSetCurrentZIndex()));
        }

        [RelayCommand]
        private void OnSynchronizeArrowSizes(bool toggled)
        {
            // Only stores the toggle; other arrow sizing code reads this flag.
            _IsArrowBrushSizesSynchronized = toggled;
        }

        [RelayCommand]
        private void ChangeArrowSourceCap(string? arrowHeadName)
        {
            // Names must match an ArrowHeads member (Enum.TryParse here is case-sensitive);
            // unknown names change nothing.
            if (!Enum.TryParse(arrowHeadName, out Telerik.Windows.Diagrams.Core.ArrowHeads arrowHead))
            {
                return;
            }

            // Applied to every selected connection; with none selected the command has no effect.
            foreach (var connection in SelectedNewEditDiagram.SelectedConnections)
            {
                connection.SourceCap = arrowHead;
            }
        }

        [RelayCommand]
        private void ChangeArrowTargetCap(string? arrowHeadName)
        {
            // Same parsing rule as the source cap, applied to the target end of each selected
            // connection.
            if (!Enum.TryParse(arrowHeadName, out Telerik.Windows.Diagrams.Core.ArrowHeads arrowHead))
            {
                return;
            }

            foreach (var connection in SelectedNewEditDiagram.SelectedConnections)
            {
                connection.TargetCap = arrowHead;
            }
        }

        [RelayCommand]
        private void ChangeLineWidth(string? lineWidthValueString)
        {
            // Parsed with the current culture; text that fails to parse leaves every thickness as
            // it was.
            if (!double.TryParse(lineWidthValueString, out double lineWidthValue))
            {
                return;
            }

            foreach (var connection in SelectedNewEditDiagram.SelectedConnections)
            {
                connection.StrokeThickness = lineWidthValue;
            }
        }

        [RelayCommand]
        private void ChangeShapeBorderWidth(string? borderSizeWidth)
        {
            // Parsed as for line width, then applied as the stroke thickness of every selected
            // shape.
            if (!double.TryParse(borderSizeWidth, out double newWidth))
            {
                return;
            }

            foreach (var shape in SelectedNewEditDiagram.SelectedItems)
            {
                shape.StrokeThickness = newWidth;
            }
        }

        [RelayCommand]
        private void ChangeArrowsBorderColor(Color color)
        {
            // Setting the property also rebuilds ArrowBorderBrush through its change hook.
            ArrowBorderColor = color;

            // The color is appended and settings are saved only when no listed entry has exactly
            // this color, so repeated picks never add duplicates or trigger extra saves.
            if(!AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Any(x => x.Color == color))
            {
                AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Add(new ColorModel(color));

                AppSettingsService.Instance.Save();
            }

            ApplyArrowBorderColor();
        }

        [RelayCommand]
        private void ChangeArrowsBackgroundColor(Color color)
        {
            ArrowBackgroundColor = color;

            if (!AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Any(x => x.Color == color))
            {
                AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Add(new ColorModel(color));

                AppSettingsService.Instance.Save();
            }

            ApplyArrowBackgroundColor();
        }

        /// <summary>
        /// Records the border color and its brush, then recolors either a picture path's pen or the
        /// selected shapes' borders.
        /// </summary>
        [RelayCommand]
        private void ChangeShapesBorderColor(Color color)
        {
            ShapeBorderColor = color;

            ShapeBorderBrush = new SolidColorBrush(color);

            if (!AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Any(x => x.Color == color))
            {
                AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Add(new ColorModel(color));

                AppSettingsService.Instance.Save();
            }

            // With the Pictures expander open and a path shape selected, only the first path
            // shape's pen is recolored, and the general border apply is skipped.
            if(_ToolboxService.GetExpanderHeader() == Constants.PicturesHeader && SelectedNewEditDiagram.SelectedItems.Any(shape => shape.ShapeType.Name == Constants.PathShape))
            {
                DiagramShape? shape = SelectedNewEditDiagram.SelectedItems.FirstOrDefault(shape => shape.ShapeType.Name == Constants.PathShape, null);

                if(shape == null)
                {
                    return;
                }

                // The "CustomPen" resource must be a Pen; if it is missing or of another type, the
                // command ends without applying any color.
                var pen = shape.Resources["CustomPen"] as Pen;

                if(pen == null)
                {
                    return;
                }

                var newBrush = new SolidColorBrush(color);

                // Assigning a new brush to the existing pen recolors the path without replacing
                // the resource.
                pen.Brush = newBrush;
            }
            else
            {
                ApplyShapeBorderColor();
            }
        }

        /// <summary>
        /// Same flow as ChangeShapesBackgroundColor, except the brush is also assigned directly
        /// before the color is recorded.
        /// </summary>
        [RelayCommand]
        private void ChangeShapeBackgroundColor(Color color)
        {
            ShapeBackgroundColor = color;

            ShapeBackgroundBrush = new SolidColorBrush(color);

            if (!AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Any(x => x.Color == color))
            {
                AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Add(new ColorModel(color));

                AppSettingsService.Instance.Save();
            }

            ApplyShapeBackgroundColor();
        }

        [RelayCommand]
        private void ChangePageBackgroundColor(Color color)
        {
            // Stores the color first, so SaveTemplate can restore it later, and then applies it to
            // the page.
            PageBackgroundColor = color;

            if (!AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Any(x => x.Color == color))
            {
                AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Add(new ColorModel(color));

                AppSettingsService.Instance.Save();
            }

            ApplyPageBackgroundColor(color);
        }

        [RelayCommand]
        private void ChangeShapesBackgroundColor(Color color)
        {
            ShapeBackgroundColor = color;

            if (!AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Any(x => x.Color == color))
            {
                AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Add(new ColorModel(color));

                AppSettingsService.Instance.Save();
            }

            ApplyShapeBackgroundColor();
        }

        /// <summary>
        /// Stores the text color, records it in the palette, then recolors only the first selected
        /// item's text. Like the other text commands, it requires a selection.
        /// </summary>
        [RelayCommand]
        private void ChangeShapeFontForeColor(Color color)
        {
            TextCategoryFontColor = color;

            if (!AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Any(x => x.Color == color))
            {
                AppSettingsService.Instance.ColorPickerSettings.NarrativeSettings.ColorList.Add(new ColorModel(color));

                AppSettingsService.Instance.Save();
            }

            //Now trigger the font change - all good at this point
            DiagramShape shape = SelectedNewEditDiagram.SelectedItems[0];

            DiagramShape shapeToApplyTo = shape.ShapeType.Name == Constants.TextBlockName ? shape : shape.Children[0];

            shapeToApplyTo.Content = InputUtils.ChangeFontColor(shapeToApplyTo.Content, color);
        }

        [RelayCommand]
        private void ToggleShapeItalic()
        {
            // Style changes go to the first selected item only, using the same text-owner choice
            // as the font size command.
            DiagramShape shape = SelectedNewEditDiagram.SelectedItems[0];

            DiagramShape shapeToApplyTo = shape.ShapeType.Name == Constants.TextBlockName ? shape : shape.Children[0];

            shapeToApplyTo.Content = InputUtils.ApplyFontStyle(shapeToApplyTo.Content);
        }

        [RelayCommand]
        private void ToggleShapeBold()
        {
            // Bold is applied through the same text-owner choice, with FontWeights.Bold passed to
            // the helper.
            DiagramShape shape = SelectedNewEditDiagram.SelectedItems[0];

            DiagramShape shapeToApplyTo = shape.ShapeType.Name == Constants.TextBlockName ? shape : shape.Children[0];

            shapeToApplyTo.Content = InputUtils.ApplyFontWeight(shapeToApplyTo.Content, FontWeights.Bold);
        }

        [RelayCommand]
        private void ToggleMoreShapes()
        {
            // Toggles the expander headers for shapes before flipping the ShapesHeader flag.
            ToggleExpanderHeaders(Constants.ShapesHeader);

            ShapesHeader = !ShapesHeader;
        }

        /// <summary>
        /// Validates the pages and makes sure a case is selected. It then builds and saves the PDF,
        /// updates the project and the case note summaries, and finally opens the viewers. Every
        /// early exit clears _IsGeneratingFinalPdf.
        /// </summary>
        [RelayCommand]
        private async Task GeneratePdf(object? openInvestigate)
        {
            _IsGeneratingFinalPdf = true;

            int index = PageCollection.Count - 1;

            // The summary prompt appears only with more than one page, an unflagged last page and
            // an empty summary. Answering Yes only opens the summary panel, and generation
            // continues.
            if (PageCollection.Count > 1 && !PageCollection[index].PageIsFlagged && string.IsNullOrWhiteSpace(CaseConclusionSummary))
            {
                MessageBoxResult result = MessageBox.Show("Do you want to add the incidents/concluding summary?", "Incidents/Concluding Summary", MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    ShowSummaryDocumentLayoutPanel = true;
                }
            }

            // A case is needed only when at least one page is unflagged; a case already chosen is
            // reused without asking.
            if (PageCollection.Any(x => !x.PageIsFlagged))
            {
                if (SelectedCaseItem == null)
                {
                    IInputRepository repo = InputRepository.Instance;

                    List<Case> cases = await repo.CaseRepository.RetrieveCasesByNameAsync();

                    //Failsafe when no cases are available...just close the dialogue and let the user know.
                    if (cases.Count == 0)
                    {
                        _IsGeneratingFinalPdf = false;
                        InputMessageBox.Show("The current user has zero cases.", "Notice", MessageBoxButton.OK);
                        return;
                    }

                    var caseSelectionResult = SelectCaseWindow(cases);

                    // DialogResult is nullable, so closing the window counts the same as
                    // cancelling.
                    if (caseSelectionResult.DialogResult != true)
                    {
                        _IsGeneratingFinalPdf = false;
                        return;
                    }

                    SelectedCaseItem = caseSelectionResult.SelectedCaseItem;
                }

                CheckIsPDFExpandersOpen();
            }

            // The progress maximum equals the page count, and verification reports step 1.
            UpdateMaxValueInReportProgressViewModel(PageCollection.Count);

            await UpdateReportProgressViewModel("Verifying...", 1, validation: true);

            if (!PageCollection.Any(x => x.RawImageRender != null) || !PageCollection.Any(x => !x.PageIsFlagged)) //Prevents a scenario whereby if someone clicks generate pdf right away before any "snapshots" are taken, it ends up blank
            {
                _IsGeneratingFinalPdf = false;

                Effect = null;

                HideReportProgressViewModel();

                MessageBox.Show("Please create a page with content before generating report.");

                return;
            }

            await Task.Delay(TimeSpan.FromSeconds(0.5));

            // The template flag is true only when template output is requested and a template is
            // selected; the same expression is passed to the project update.
            var path = await PdfPageGenerator.CreatePdfDocument(PageCollection, [.. TemplateCollection], GeneratePdfForTemplate && SelectedTemplate != null);

            //Create output folder
            var folderFromModule = SelectedCaseItem.GetCaseSubfolder(Constants.CASE_FOLDER_500_REPORTS);

            //Save local PDF
            var pdfSaveService = new PdfSaveService();

            // Writes the generated file into the case's reports subfolder before the database is
            // updated.
            await pdfSaveService.SavePdfToDiskAsync(path, folderFromModule, SelectedCaseItem);

            //Update narrative report project in db
            await UpdateLoadedProjectInDB(path, GeneratePdfForTemplate && SelectedTemplate != null);

            //Update case note in db
            var summaryService = new NarrativeSummaryGenerator();

            await summaryService.InitializeAsync(path, SelectedCaseItem);

            var pdfSummaryResult = await summaryService.PopulateCaseNoteSummaryPanel();

            // A page-level summary is attempted only when the overall summary succeeded and the
            // PDF has more than one page. Each failure shows the last error message, or an empty
            // one.
            if (!pdfSummaryResult)
            {
                MessageBox.Show($"A case note summary of the pdf (nr summary) could not be generated. Exception:{Environment.NewLine}{SummaryService.LastError?.Message ?? string.Empty}");
            }
            else if (summaryService.PageCount > 1)
            {
                var pageSummaryResult = await summaryService.PopulateCaseNotePageSummaryPanel();

                if (!pageSummaryResult)
                {
                    MessageBox.Show($"A case note page summary of the pdf (nr page summary) could not be generated. Exception:{Environment.NewLine}{SummaryService.LastError?.Message ?? string.Empty}");
                }
            }

            // Generation state and progress are cleared before the viewers open, so the viewers
            // appear after the progress display is gone.
            _IsGeneratingFinalPdf = false;

            Effect = null;

            HideReportProgressViewModel();

            //Open PDF in external viewer
            await pdfSaveService.OpenPdfInExternalViewerAsync();

            //Open PDF in Investigate viewer
            if (ShouldOpenInInvestigateDataGrid(openInvestigate))
            {
                await pdfSaveService.OpenPdfInInvestigateViewerAsync();
            }
        }

        [RelayCommand]
        private Task AddExternalPdf()
        {
            return Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanClearExternalPdfList))]
        private async void ClearExternalPdfList()
        {
            string? prompt = InputMessageBox.Show("Are you sure you want to remove the inserted pdf attachment(s)?", Title, MessageBoxButton.OKCancel);
            if (string.IsNullOrEmpty(prompt) || prompt == MessageBoxResult.Cancel.ToString())
            {
                return;
            }


            // The in-memory collection is disposed before the local copies are deleted.
            DisposeExternalPdfCollection();

            //Remove local copy
            await DeleteAllExternalPdfLocalOperations();
        }

        /// <summary>
        /// Delegates straight to the toolbox service.
        /// </summary>
        private void ClearDiagramToolboxItems()
        {
            _ToolboxService.ClearDiagramToolboxItems();
        }
    }
}
