/*
 * Lines an overlay element up with the first page presenter inside a Telerik RadRichTextBox and
 * removes the padding between pages. When the editor loads, and again each time its document
 * changes, SetupBinding walks the visual tree depth-first to find the page presenter. It binds the
 * overlay's Margin to that presenter's Canvas.Top through a converter that yields a top-only
 * Thickness, so the overlay follows the page's vertical offset. Canvases named
 * PART_DocumentPagePresenter get their Background bound to the editor's Background. Detaching
 * removes the event handlers and clears these bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using INPUT.Lib.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.UI;

namespace INPUT.Behaviors;

internal partial class DocumentPagePresenterPositionBehavior : Behavior<RadRichTextBox>
{
    private ILogger Logger { get; } = Lib.Locator.GetRequiredService<ILogger<DocumentPagePresenterPositionBehavior>>();

    private void AssociatedObjectDocumentChanged(object sender, EventArgs e)
    {
        SetupBinding();
    }

    /// <summary>
    /// Pre-order, depth-first and lazy: a matching child is yielded before its own descendants, and
    /// FirstOrDefault stops the walk at the first match.
    /// </summary>
    private static IEnumerable<T> GetChildren<T>(DependencyObject source) where T : DependencyObject
    {
        foreach (var child in GetDirectChildren(source))
        {
            if (child is T tChild)
            {
                yield return tChild;
            }
            foreach (var descendant in GetChildren<T>(child))
            {
                yield return descendant;
            }
        }
    }

    private static IEnumerable<DependencyObject> GetDirectChildren(DependencyObject source)
    {
        var childrenCount = VisualTreeHelper.GetChildrenCount(source);

        for (var i = 0; i < childrenCount; i++)
        {
            yield return VisualTreeHelper.GetChild(source, i);
        }
    }

    public static readonly DependencyProperty OverlayProperty = DependencyProperty.Register(
        nameof(Overlay), typeof(FrameworkElement), typeof(DocumentPagePresenterPositionBehavior)
    );

    public FrameworkElement? Overlay
    {
        get => GetValue(OverlayProperty) as FrameworkElement;
        set => SetValue(OverlayProperty, value);
    }

    private void SetupBinding()
    {
        // The visual tree searched below only exists once the editor is loaded, so a document
        // change that arrives before loading does nothing.
        if (AssociatedObject is not { IsLoaded: true }) return;
        try
        {
            var child = GetChildren<DocumentPagePresenter>(AssociatedObject).FirstOrDefault();
            // Each retry is queued at Background priority, after pending layout work, and keeps
            // re-queuing until the presenter appears or the IsLoaded check above ends it.
            if (child == null)
            {
                // Try again in case layout isn't up to date
                Dispatcher.BeginInvoke(SetupBinding, DispatcherPriority.Background);
            }
            else
            {
                // Remove padding
                var printLayoutPresenter = GetChildren<DocumentPrintLayoutPresenter>(AssociatedObject).FirstOrDefault();
                printLayoutPresenter.PagePresentersMargin = new SizeF(0, 0);

                var binding = new Binding
                {
                    Source = child,
                    Path = new PropertyPath(Canvas.TopProperty),
                    Converter = new DoubleToTopThicknessConverter()
                };
                // With no Overlay set, this step is skipped, but the background bindings below
                // still apply.
                Overlay?.SetBinding(FrameworkElement.MarginProperty, binding);

                // Several canvases can share this name, and each one gets its own background
                // binding.
                foreach (var control in GetChildren<Canvas>(AssociatedObject).Where(x => !string.IsNullOrEmpty(x.Name) && x.Name == "PART_DocumentPagePresenter"))
                {
                    var backgroundBinding = new Binding
                    {
                        Source = AssociatedObject,
                        Path = new PropertyPath(Control.BackgroundProperty)
                    };
                    control.SetBinding(Control.BackgroundProperty, backgroundBinding);
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, $"An error occurred while trying to setup bindings for {nameof(DocumentPagePresenterPositionBehavior)}");
        }
    }

    private partial class DoubleToTopThicknessConverter : IValueConverter
    {
        /// <summary>
        /// For example, a Canvas.Top of 12.5 gives Thickness(0, 12.5, 0, 0), while NaN or a
        /// non-double value gives a zero top margin.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => new Thickness(0, value is double top && !double.IsNaN(top) ? top : 0, 0, 0);

        /// <summary>
        /// The binding only flows from the presenter to the overlay, so converting back is never
        /// supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => throw new NotSupportedException();
    }

    #region Event Handlers

    private void AssociatedObjectLoaded(object sender, RoutedEventArgs e)
    {
        SetupBinding();
        // Subscribing here and unsubscribing on Unloaded keeps a single handler, even when the
        // editor is loaded more than once.
        AssociatedObject.DocumentChanged += AssociatedObjectDocumentChanged;
    }

    private void AssociatedObjectUnloaded(object sender, RoutedEventArgs e)
    {
        AssociatedObject.DocumentChanged -= AssociatedObjectDocumentChanged;
    }

    #endregion

    #region Lifecycle

    protected override void OnDetaching()
    {
        AssociatedObject.Loaded -= AssociatedObjectLoaded;
        AssociatedObject.Unloaded -= AssociatedObjectUnloaded;

        if (Overlay is not null)
        {
            BindingOperations.ClearBinding(Overlay, Grid.MarginProperty);
        }

        // Uses the same name filter as SetupBinding, compared ordinally, so only the canvases
        // bound there are cleared.
        GetChildren<Canvas>(AssociatedObject)
            .Where(x => string.Equals(x.Name, "PART_DocumentPagePresenter", StringComparison.Ordinal))
            .ForEach(x => BindingOperations.ClearBinding(x, Control.BackgroundProperty));

        base.OnDetaching();
    }

    #endregion
}
