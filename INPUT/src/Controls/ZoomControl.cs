/*
 * Zoom slider control whose integer ZoomValue moves between Minimum and Maximum, either by the
 * slider or by decrease and increase buttons that step a tenth of the range. Changing Minimum or
 * Maximum pushes ZoomValue back inside the new bound, and ZoomValue binds two-way by default so
 * changes reach the bound source. Left and Right arrow keys pressed on the slider are not used by
 * it but are sent through the messenger as hotkey messages.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.Messages;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace INPUT.Controls
{
    /// <summary>
    /// Interaction logic for ZoomControl.xaml
    /// </summary>
    public partial class ZoomControl : UserControl
    {
        /// <summary>
        /// Resolved from Locator once per control, at construction.
        /// </summary>
        private IMessenger Messenger { get; } = Locator.GetRequiredService<IMessenger>();

        public ZoomControl()
        {
            InitializeComponent();
        }

        public int ZoomValue
        {
            get => (int)GetValue(ZoomValueProperty);
            set => SetValue(ZoomValueProperty, value);
        }

        public int Minimum
        {
            get => (int)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }
        private static void OnMinimumChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // SetCurrentValue raises ZoomValue to a new Minimum without replacing its binding;
            // e.g. ZoomValue 50 with Minimum set to 100 becomes 100.
            if (o is ZoomControl self)
                self.SetCurrentValue(ZoomValueProperty, Math.Max(self.ZoomValue, (int)e.NewValue));
        }


        public int Maximum
        {
            get => (int)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }
        private static void OnMaximumChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Likewise lowers ZoomValue to a new Maximum, keeping any binding.
            if (o is ZoomControl self)
                self.SetCurrentValue(ZoomValueProperty, Math.Min(self.ZoomValue, (int)e.NewValue));
        }


        public int TickFrequency
        {
            get => (int)GetValue(TickFrequencyProperty);
            set => SetValue(TickFrequencyProperty, value);
        }

        /// <summary>
        /// Integer division: Minimum 100 and Maximum 500 give steps of 40, while a range under 10
        /// gives 0, so the buttons leave ZoomValue unchanged.
        /// </summary>
        private int StepInterval => (Maximum - Minimum) / 10;

        /// <summary>
        /// The step is clamped, so ZoomValue stops at Minimum when the distance left is smaller
        /// than StepInterval.
        /// </summary>
        private void decreaseTimelineZoom_Click(object sender, RoutedEventArgs e)
        {
            // E.g. Minimum 100, ZoomValue 120, step 40: Math.Max(100, 80) gives 100.
            if (ZoomValue > Minimum)
                ZoomValue = Math.Max(Minimum, ZoomValue - StepInterval);
        }

        /// <summary>
        /// The same applies upwards: ZoomValue stops at Maximum.
        /// </summary>
        private void increaseTimelineZoom_Click(object sender, RoutedEventArgs e)
        {
            if (ZoomValue < Maximum)
                ZoomValue = Math.Min(Maximum, ZoomValue + StepInterval);
        }

        /// <summary>
        /// Starts at 300 before any binding or bounds apply; the bound callbacks only run when
        /// Minimum or Maximum change.
        /// </summary>
        public static readonly DependencyProperty ZoomValueProperty = DependencyProperty.Register(
            nameof(ZoomValue), typeof(int), typeof(ZoomControl), new FrameworkPropertyMetadata(300, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(int), typeof(ZoomControl), new PropertyMetadata(default(int), OnMinimumChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(int), typeof(ZoomControl), new PropertyMetadata(default(int), OnMaximumChanged));

        public static readonly DependencyProperty TickFrequencyProperty = DependencyProperty.Register(
            nameof(TickFrequency), typeof(int), typeof(ZoomControl), new PropertyMetadata(default(int))); //HACK strict toggle stops working sending value directly

        private void slider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Slider_PreviewKeyDown_Impl(e);
        }

        private void Slider_PreviewKeyDown_Impl(KeyEventArgs e)
        {
            // Marking the arrow keys handled in the tunnelling preview stops the slider from
            // moving on them; the message always reports no modifiers, and other keys reach the
            // slider.
            switch (e.Key)
            {
                case Key.Right:
                    Messenger.Send(new HotKeyClickedMessage(Key.Right, ModifierKeys.None));
                    e.Handled = true;
                    break;

                case Key.Left:
                    Messenger.Send(new HotKeyClickedMessage(Key.Left, ModifierKeys.None));
                    e.Handled = true;
                    break;
            }
        }
    }
}
