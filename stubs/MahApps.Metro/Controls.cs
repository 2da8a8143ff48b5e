// Stand-in for the MahApps.Metro package's controls (not served here): only the types and members the app uses.
// MetroWindow is a plain Window that hosts its dialogs in an overlay; DropDownButton is a button with a menu;
// DateTimePicker is a DatePicker that keeps a date and time value.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using MahApps.Metro.Controls.Dialogs;

[assembly: System.Windows.Markup.XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls.Dialogs")]

namespace MahApps.Metro.Theming
{
    public class MahAppsLibraryThemeProvider : ControlzEx.Theming.LibraryThemeProvider
    {
        public static MahAppsLibraryThemeProvider DefaultInstance { get; } = new();
    }
}

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        private static readonly DependencyPropertyKey IsAnyDialogOpenPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsAnyDialogOpen), typeof(bool), typeof(MetroWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsAnyDialogOpenProperty = IsAnyDialogOpenPropertyKey.DependencyProperty;

        internal readonly List<BaseMetroDialog> Dialogs = new();
        private readonly Grid _Host = new();
        private readonly Grid _Overlay = new() { Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)), Visibility = Visibility.Collapsed };
        private bool _Hosting;

        public bool IsAnyDialogOpen => (bool)GetValue(IsAnyDialogOpenProperty);

        /// <summary>
        /// Content is swapped for the host grid, so reading Content afterwards gives that grid
        /// rather than the value set, unlike MahApps, where Content keeps what was assigned.
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            if (_Hosting) return;
            _Hosting = true;
            _Host.Children.Clear();
            if (newContent is UIElement element) _Host.Children.Add(element);
            else if (newContent != null) _Host.Children.Add(new ContentPresenter { Content = newContent });
            _Host.Children.Add(_Overlay);
            Content = _Host;
            _Hosting = false;
            base.OnContentChanged(oldContent, _Host);
        }

        internal void UpdateDialogs()
        {
            _Overlay.Children.Clear();
            if (Dialogs.Count > 0) _Overlay.Children.Add(Dialogs[^1]);
            _Overlay.Visibility = Dialogs.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            SetValue(IsAnyDialogOpenPropertyKey, Dialogs.Count > 0);
        }
    }

    /// <summary>
    /// There is no template or popup, so IsExpanded is only stored, unlike MahApps, where it opens
    /// the drop-down menu.
    /// </summary>
    public class DropDownButton : ItemsControl
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            nameof(Content), typeof(object), typeof(DropDownButton));

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded), typeof(bool), typeof(DropDownButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object? Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }
    }

    public enum TimePickerFormat
    {
        Long,
        Short
    }

    /// <summary>
    /// This derives from DatePicker, unlike MahApps, where TimePickerBase is a Control with its own
    /// date and time parts.
    /// </summary>
    public abstract class TimePickerBase : DatePicker
    {
        public static readonly DependencyProperty SelectedDateTimeProperty = DependencyProperty.Register(
            nameof(SelectedDateTime), typeof(DateTime?), typeof(TimePickerBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((TimePickerBase)d).OnSelectedDateTimeChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue)));

        public static readonly DependencyProperty CultureProperty = DependencyProperty.Register(
            nameof(Culture), typeof(CultureInfo), typeof(TimePickerBase));

        public static readonly DependencyProperty SelectedTimeFormatProperty = DependencyProperty.Register(
            nameof(SelectedTimeFormat), typeof(TimePickerFormat), typeof(TimePickerBase), new PropertyMetadata(TimePickerFormat.Long));

        protected DatePickerTextBox? textBox;

        public DateTime? SelectedDateTime
        {
            get => (DateTime?)GetValue(SelectedDateTimeProperty);
            set => SetValue(SelectedDateTimeProperty, value);
        }

        public CultureInfo? Culture
        {
            get => (CultureInfo?)GetValue(CultureProperty);
            set => SetValue(CultureProperty, value);
        }

        public TimePickerFormat SelectedTimeFormat
        {
            get => (TimePickerFormat)GetValue(SelectedTimeFormatProperty);
            set => SetValue(SelectedTimeFormatProperty, value);
        }

        protected internal CultureInfo SpecificCultureInfo => Culture ?? Language.GetSpecificCulture();

        public override void OnApplyTemplate()
        {
            if (textBox != null) textBox.LostFocus -= OnTextBoxLostFocus;
            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_TextBox") as DatePickerTextBox;
            if (textBox != null)
            {
                textBox.LostFocus += OnTextBoxLostFocus;
                textBox.Text = GetValueForTextBox();
            }
        }

        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e) => SetSelectedDateTime();

        protected virtual string GetValueForTextBox()
            => SelectedDateTime?.ToString(SpecificCultureInfo) ?? string.Empty;

        protected virtual void OnSelectedDateTimeChanged(DateTime? oldValue, DateTime? newValue)
        {
            SetCurrentValue(SelectedDateProperty, newValue?.Date);
            if (textBox != null) textBox.Text = GetValueForTextBox();
        }

        /// <summary>The value when the drop-down last opened, so cancelling can restore it.</summary>
        protected DateTime? originalSelectedDateTime;

        protected override void OnCalendarOpened(RoutedEventArgs e)
        {
            originalSelectedDateTime = SelectedDateTime;
            base.OnCalendarOpened(e);
        }

        protected void WriteValueToTextBox()
        {
            if (textBox != null) textBox.Text = GetValueForTextBox();
        }

        protected virtual TimeSpan? GetSelectedTimeFromGUI() => SelectedDateTime?.TimeOfDay;

        protected virtual void SetSelectedDateTime()
        {
            if (textBox != null && DateTime.TryParse(textBox.Text, SpecificCultureInfo, DateTimeStyles.None, out var value))
            {
                SetCurrentValue(SelectedDateTimeProperty, value);
            }
        }
    }

    public class DateTimePicker : TimePickerBase
    {
    }

    public static class ThicknessExtensions
    {
        /// <summary>The room a thickness takes: left plus right wide, top plus bottom high.</summary>
        public static Size CollapseThickness(this Thickness thickness) =>
            new(thickness.Left + thickness.Right, thickness.Top + thickness.Bottom);
    }

    public static class TreeHelper
    {
        public static T? TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            var parent = GetParentObject(child);
            while (parent != null && parent is not T) parent = GetParentObject(parent);
            return parent as T;
        }

        public static DependencyObject? GetParentObject(this DependencyObject? child)
        {
            if (child == null) return null;
            if (child is ContentElement ce)
            {
                return ContentOperations.GetParent(ce) ?? (ce as FrameworkContentElement)?.Parent;
            }

            return (child is Visual or System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(child) : null)
                ?? (child as FrameworkElement)?.Parent;
        }

        public static IEnumerable<T> FindChildren<T>(this DependencyObject? source, bool forceUsingTheVisualTreeHelper = false) where T : DependencyObject
        {
            if (source == null) yield break;
            foreach (var child in GetChildObjects(source, forceUsingTheVisualTreeHelper))
            {
                if (child is T t) yield return t;
                foreach (var descendant in FindChildren<T>(child, forceUsingTheVisualTreeHelper)) yield return descendant;
            }
        }

        public static T? FindChild<T>(this DependencyObject? parent, string? childName = null) where T : DependencyObject
        {
            if (parent == null) return null;
            foreach (var child in GetChildObjects(parent, true))
            {
                if (child is T t && (string.IsNullOrEmpty(childName) || (child is FrameworkElement fe && fe.Name == childName))) return t;
                if (FindChild<T>(child, childName) is { } found) return found;
            }

            return null;
        }

        public static IEnumerable<DependencyObject> GetChildObjects(this DependencyObject? parent, bool forceUsingTheVisualTreeHelper = false)
        {
            if (parent == null) yield break;
            if (!forceUsingTheVisualTreeHelper && parent is ContentElement or FrameworkElement)
            {
                foreach (var o in LogicalTreeHelper.GetChildren(parent))
                {
                    if (o is DependencyObject d) yield return d;
                }
            }
            else if (parent is Visual or System.Windows.Media.Media3D.Visual3D)
            {
                var count = VisualTreeHelper.GetChildrenCount(parent);
                for (var i = 0; i < count; i++) yield return VisualTreeHelper.GetChild(parent, i);
            }
        }
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult
    {
        Canceled = -1,
        Negative = 0,
        Affirmative = 1,
        FirstAuxiliary = 2,
        SecondAuxiliary = 3
    }

    public enum MessageDialogStyle
    {
        Affirmative = 0,
        AffirmativeAndNegative = 1,
        AffirmativeAndNegativeAndSingleAuxiliary = 2,
        AffirmativeAndNegativeAndDoubleAuxiliary = 3
    }

    public enum MetroDialogColorScheme
    {
        Theme = 0,
        Accented = 1,
        Inverted = 2
    }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";
        public string NegativeButtonText { get; set; } = "Cancel";
        public string? FirstAuxiliaryButtonText { get; set; }
        public string? SecondAuxiliaryButtonText { get; set; }
        public MetroDialogColorScheme ColorScheme { get; set; }
        public bool AnimateShow { get; set; } = true;
        public bool AnimateHide { get; set; } = true;
        public string DefaultText { get; set; } = string.Empty;
        public MessageDialogResult DefaultButtonFocus { get; set; } = MessageDialogResult.Affirmative;
        public CancellationToken CancellationToken { get; set; } = CancellationToken.None;
        public ResourceDictionary? CustomResourceDictionary { get; set; }
        public double MaximumBodyHeight { get; set; } = double.NaN;
        public bool OwnerCanCloseWithDialog { get; set; }
        public MessageDialogResult? DialogResultOnCancel { get; set; }
    }

    public abstract class BaseMetroDialog : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(BaseMetroDialog));

        protected BaseMetroDialog() : this(null, null)
        {
        }

        protected BaseMetroDialog(MetroWindow? owningWindow, MetroDialogSettings? settings)
        {
            OwningWindow = owningWindow;
            DialogSettings = settings ?? new MetroDialogSettings();
        }

        public string? Title
        {
            get => (string?)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public MetroDialogSettings DialogSettings { get; }

        protected internal MetroWindow? OwningWindow { get; internal set; }

        public virtual void OnShown()
        {
        }

        protected virtual void OnClose()
        {
        }

        internal void Close() => OnClose();
    }

    public class CustomDialog : BaseMetroDialog
    {
        public CustomDialog() : this(null, null)
        {
        }

        public CustomDialog(MetroWindow? parentWindow) : this(parentWindow, null)
        {
        }

        public CustomDialog(MetroDialogSettings? settings) : this(null, settings)
        {
        }

        public CustomDialog(MetroWindow? parentWindow, MetroDialogSettings? settings) : base(parentWindow, settings)
        {
        }
    }

    public class InputDialog : BaseMetroDialog
    {
        private readonly TaskCompletionSource<string?> _Result = new();

        internal InputDialog(MetroWindow owner, string title, string message, MetroDialogSettings settings) : base(owner, settings)
        {
            Title = title;
            var input = new TextBox { Text = settings.DefaultText, Margin = new Thickness(0, 8, 0, 8) };
            var ok = new Button { Content = settings.AffirmativeButtonText, IsDefault = true, Margin = new Thickness(4) };
            var cancel = new Button { Content = settings.NegativeButtonText, IsCancel = true, Margin = new Thickness(4) };
            ok.Click += (_, _) => _Result.TrySetResult(input.Text);
            cancel.Click += (_, _) => _Result.TrySetResult(null);
            Content = new StackPanel
            {
                Margin = new Thickness(16),
                Children =
                {
                    new TextBlock { Text = title, FontSize = 18 },
                    new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
                    input,
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } }
                }
            };
        }

        public Task<string?> WaitForResult() => _Result.Task;
    }

    public static class DialogManager
    {
        /// <summary>
        /// This completes at once, with no show animation, and ignores settings, unlike MahApps,
        /// whose task ends only after the dialog is shown.
        /// </summary>
        public static Task ShowMetroDialogAsync(this MetroWindow window, BaseMetroDialog dialog, MetroDialogSettings? settings = null)
        {
            dialog.OwningWindow ??= window;
            window.Dialogs.Add(dialog);
            window.UpdateDialogs();
            dialog.OnShown();
            return Task.CompletedTask;
        }

        public static Task HideMetroDialogAsync(this MetroWindow window, BaseMetroDialog dialog, MetroDialogSettings? settings = null)
        {
            if (!window.Dialogs.Remove(dialog))
            {
                throw new InvalidOperationException("The dialog is not open in this window.");
            }

            dialog.Close();
            window.UpdateDialogs();
            return Task.CompletedTask;
        }

        public static Task<TDialog?> GetCurrentDialogAsync<TDialog>(this MetroWindow window) where TDialog : BaseMetroDialog
            => Task.FromResult(window.Dialogs.LastOrDefault() as TDialog);

        public static async Task<string?> ShowInputAsync(this MetroWindow window, string title, string message, MetroDialogSettings? settings = null)
        {
            var dialog = new InputDialog(window, title, message, settings ?? new MetroDialogSettings());
            await window.ShowMetroDialogAsync(dialog, settings);
            try
            {
                return await dialog.WaitForResult();
            }
            finally
            {
                await window.HideMetroDialogAsync(dialog, settings);
            }
        }
    }
}
