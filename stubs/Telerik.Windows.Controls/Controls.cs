// Stand-in for Telerik UI for WPF's Telerik.Windows.Controls assembly (not served here): only the types and
// members the app uses. Controls are plain WPF controls with the properties and events the app sets; themes
// and palettes only hold their values.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Docking")]

namespace Telerik.Windows.Controls
{
    using Telerik.Windows;

    public class Theme
    {
    }

    public class Windows11Theme : Theme
    {
    }

    public static class StyleManager
    {
        public static Theme? ApplicationTheme { get; set; }
    }

    public enum IconsSet
    {
        Light,
        Dark
    }

    public static class IconSources
    {
        /// <summary>
        /// Does nothing in this stub; Telerik switches its built-in icons to the given set.
        /// </summary>
        public static void ChangeIconsSet(IconsSet iconsSet)
        {
        }
    }

    public class Windows11Palette
    {
        public enum ColorVariation
        {
            Light,
            Dark
        }

        public static Windows11Palette Palette { get; } = new();

        /// <summary>Resets the palette to the given variation's default values.</summary>
        public static void LoadPreset(ColorVariation variation)
        {
            // This stub sets only the focus thicknesses, corner radii and accent colors, while
            // Telerik's preset also loads the palette's brushes.
            var p = Palette;
            p.FocusThickness = new Thickness(2);
            p.InputFocusThickness = new Thickness(0, 0, 0, 2);
            p.CornerRadius = new CornerRadius(4);
            p.OverlayCornerRadius = new CornerRadius(8);
            p.AccentColor = p.AccentSelectedColor = variation == ColorVariation.Dark ? Color.FromRgb(0x60, 0xCD, 0xFF) : Color.FromRgb(0x00, 0x5F, 0xB8);
            p.AccentMouseOverColor = p.AccentPressedColor = p.AccentColor;
        }

        public Thickness FocusThickness { get; set; }
        public Thickness InputFocusThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public CornerRadius OverlayCornerRadius { get; set; }
        public Color AccentColor { get; set; }
        public Color AccentSelectedColor { get; set; }
        public Color AccentMouseOverColor { get; set; }
        public Color AccentPressedColor { get; set; }
        public FontFamily FontFamily { get; set; } = new("Segoe UI");
    }

    public class LocalizationManager
    {
        public static LocalizationManager Manager { get; set; } = new();

        public CultureInfo? Culture { get; set; }
    }

    public class RadContextMenu : ContextMenu
    {
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu),
            new PropertyMetadata(null, (d, e) =>
            {
                if (d is FrameworkElement fe) fe.ContextMenu = e.NewValue as ContextMenu;
            }));

        public static RadContextMenu? GetContextMenu(DependencyObject element) => (RadContextMenu?)element.GetValue(ContextMenuProperty);

        public static void SetContextMenu(DependencyObject element, RadContextMenu? value) => element.SetValue(ContextMenuProperty, value);

        /// <summary>The element of type T the menu was opened on.</summary>
        public T? GetClickedElement<T>() where T : DependencyObject
        {
            DependencyObject? element = PlacementTarget ?? System.Windows.Input.Mouse.DirectlyOver as DependencyObject;
            return element as T ?? element.ParentOfType<T>();
        }
    }

    public class RadMenuItem : MenuItem
    {
    }

    public class RadColorPicker : Control
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor), typeof(Color), typeof(RadColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((RadColorPicker)d).SelectedColorChanged?.Invoke(d, EventArgs.Empty)));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(RadColorPicker), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            nameof(Click), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadColorPicker));

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        public bool IsDropDownOpen
        {
            get => (bool)GetValue(IsDropDownOpenProperty);
            set => SetValue(IsDropDownOpenProperty, value);
        }

        public event EventHandler? SelectedColorChanged;

        public event RoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }
    }

    /// <summary>A text box with a list of suggestions (ItemsSource); choosing one submits it as the query.</summary>
    public class RadAutoSuggestBox : ItemsControl
    {
        /// <summary>
        /// Every text change reports ProgrammaticChange in this stub, whereas Telerik reports
        /// UserInput for typing and SuggestionChosen for a picked suggestion.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(RadAutoSuggestBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, _) => ((RadAutoSuggestBox)d).OnTextChanged(AutoSuggestBox.TextChangeReason.ProgrammaticChange)));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        protected virtual void OnTextChanged(AutoSuggestBox.TextChangeReason reason)
        {
        }

        protected virtual void OnQuerySubmitted(string query, object suggestion)
        {
        }
    }

    public class RadWrapPanel : WrapPanel
    {
    }

    /// <summary>A wrap panel; the stand-in lays out every child (no virtualization).</summary>
    public class VirtualizingWrapPanel : WrapPanel
    {
    }

    public static class TextSearch
    {
        /// <summary>How long typed characters add up to one search text.</summary>
        public static TimeSpan AutoCompleteTimeout { get; set; } = TimeSpan.FromSeconds(1);
    }

    public class RadRibbonToggleButton : ToggleButton
    {
    }

    public class RadRibbonComboBox : ComboBox
    {
    }

    public class RadRibbonComboBoxItem : ComboBoxItem
    {
    }

    public class RadRibbonGallery : ListBox
    {
    }

    public static class ParentOfTypeExtensions
    {
        /// <summary>The nearest visual (or logical) ancestor of the given type.</summary>
        public static T? ParentOfType<T>(this DependencyObject? element) where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null && parent is not T) parent = GetParent(parent);
            return parent as T;
        }

        public static IEnumerable<DependencyObject> GetParents(this DependencyObject? element)
        {
            for (var parent = GetParent(element); parent != null; parent = GetParent(parent)) yield return parent;
        }

        private static DependencyObject? GetParent(DependencyObject? element) => element switch
        {
            null => null,
            Visual or System.Windows.Media.Media3D.Visual3D => VisualTreeHelper.GetParent(element) ?? (element as FrameworkElement)?.Parent,
            FrameworkContentElement fce => fce.Parent,
            _ => null
        };
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>All visual descendants of the given type.</summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T t) yield return t;
                foreach (var d in ChildrenOfType<T>(child)) yield return d;
            }
        }

        public static T? FindChildByType<T>(this DependencyObject element) where T : DependencyObject => element.ChildrenOfType<T>().FirstOrDefault();
    }
}

namespace Telerik.Windows.Controls.Docking
{
    public class ToolWindow : Window
    {
    }

    public class Compass : Control
    {
        public bool IsLeftIndicatorVisible { get; set; } = true;
        public bool IsRightIndicatorVisible { get; set; } = true;
    }

    public class PreviewShowCompassEventArgs : RoutedEventArgs
    {
        public PreviewShowCompassEventArgs(Compass compass) => Compass = compass;

        public Compass Compass { get; }
        public bool Canceled { get; set; }
    }

    public class ElementCreatedEventArgs : EventArgs
    {
        public ElementCreatedEventArgs(DependencyObject createdElement) => CreatedElement = createdElement;

        public DependencyObject CreatedElement { get; }
    }
}

namespace Telerik.Windows.Controls.AutoSuggestBox
{
    public enum TextChangeReason
    {
        UserInput,
        ProgrammaticChange,
        SuggestionChosen
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
        public TextChangedEventArgs(RoutedEvent routedEvent, object source, TextChangeReason reason) : base(routedEvent, source) => Reason = reason;

        public TextChangeReason Reason { get; }
    }
}

namespace Telerik.Windows.DragDrop
{
    /// <summary>Drag event data: Data is the dragged object (the single format's data, else the data object).</summary>
    public class DragEventArgs : RoutedEventArgs
    {
        private readonly System.Windows.DragEventArgs _Inner;

        internal DragEventArgs(System.Windows.DragEventArgs inner) : base(inner.RoutedEvent, inner.Source)
        {
            _Inner = inner;
            var formats = inner.Data.GetFormats();
            Data = formats.Length == 1 ? inner.Data.GetData(formats[0]) : inner.Data;
        }

        public object? Data { get; }

        public DragDropEffects Effects
        {
            get => _Inner.Effects;
            set => _Inner.Effects = value;
        }

        public Point GetPosition(IInputElement relativeTo) => _Inner.GetPosition(relativeTo);
    }

    public delegate void DragEventHandler(object sender, DragEventArgs e);

    public static class DragDropManager
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<DragEventHandler, System.Windows.DragEventHandler> _Wrappers = new();

        public static void AddDragEnterHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false)
        {
            var wrapper = _Wrappers.GetValue(handler, h => (sender, e) =>
            {
                var args = new DragEventArgs(e);
                h(sender, args);
                e.Handled |= args.Handled;
            });
            (element as UIElement)?.AddHandler(UIElement.DragEnterEvent, wrapper, handledEventsToo);
        }

        public static void RemoveDragEnterHandler(DependencyObject element, DragEventHandler handler)
        {
            if (_Wrappers.TryGetValue(handler, out var wrapper)) (element as UIElement)?.RemoveHandler(UIElement.DragEnterEvent, wrapper);
        }
    }
}

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs()
        {
        }

        public RadRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
        {
        }

        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}

namespace Telerik.Windows.Input
{
    using System.Windows.Input;

    public static class KeyboardModifiers
    {
        public static bool IsControlDown => (Keyboard.Modifiers & ModifierKeys.Control) != 0;
    }
}
