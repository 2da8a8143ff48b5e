using System.Windows;
using System.Windows.Controls;
using INPUT.Models;

namespace INPUT.Controls
{
    /// <summary>
    /// Interaction logic for PhysicalSizePicker.xaml
    /// </summary>
    public partial class PhysicalSizePicker : UserControl
    {
        private bool _IgnoreChange = false;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(PhysicalSizePicker), new PropertyMetadata(null));

        /// <summary>
        /// Called when the underlying value of <see cref="PhysicalSizeProperty"/> changes.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPhysicalSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (PhysicalSizePicker)d;

            // Skips echoing a value this control just produced itself, so the text box is not
            // rewritten while the user is typing.
            if (picker._IgnoreChange)
                return;

            if (e.NewValue is PhysicalSize change)
            {
                // Formats with the current culture to match the culture-dependent decimal parse
                // applied to typed text.
                picker.ValueTextBox.Text = change.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                picker.UnitsDropDown.SelectedItem = change.Units;
            }
            else
            {
                picker.ValueTextBox.Text = "";
                // A null size clears the text and falls back to the first unit.
                picker.UnitsDropDown.SelectedIndex = 0;
            }
        }

        #region PhysicalSize

        public static readonly DependencyProperty PhysicalSizeProperty = DependencyProperty.Register(
            name: nameof(PhysicalSize),
            propertyType: typeof(PhysicalSize),
            ownerType: typeof(PhysicalSizePicker),
            typeMetadata: new FrameworkPropertyMetadata(defaultValue: null,
            flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            propertyChangedCallback: new PropertyChangedCallback(OnPhysicalSizeChanged)));

        public PhysicalSize PhysicalSize
        {
            get => (PhysicalSize)GetValue(PhysicalSizeProperty);
            set => SetValue(PhysicalSizeProperty, value);
        }

        #endregion PhysicalSize

        public PhysicalSizePicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the OnTextChanged event of the TextBoxBase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdatePhysicalSize();
        }

        /// <summary>
        /// Handles the OnSelectionChanged event of the UnitsDropDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void UnitsDropDown_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdatePhysicalSize();
        }

        /// <summary>
        /// Updates the physical size.
        /// </summary>
        private void UpdatePhysicalSize()
        {
            // Guards the property write below so the change callback does not push text back into
            // the box being edited.
            _IgnoreChange = true;

            // Both a parseable number and a Unit selection are required; either one missing or
            // invalid sets the size to null, so partial input clears any bound value.
            if (decimal.TryParse(this.ValueTextBox.Text, out var size)
                && this.UnitsDropDown.SelectedItem is Unit units)
            {
                PhysicalSize = new(size, units);
            }
            else
            {
                PhysicalSize = null;
            }

            // Not in a finally block, so an exception from the property write would leave later
            // external changes ignored.
            _IgnoreChange = false;
        }
    }
}
