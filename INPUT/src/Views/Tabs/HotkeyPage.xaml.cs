namespace INPUT.Views.Tabs
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    public partial class HotkeyPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HotkeyPage"/> class.
        /// </summary>
        public HotkeyPage()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Lists hotkey items beside a Label and a Command. The control does not bind or invoke the
    /// Command itself.
    /// </summary>
    public class HotKeyDescription : ItemsControl
    {
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string? Label
        {
            get { return (string?)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public ICommand? Command
        {
            get { return (ICommand?)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The label property
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
                DependencyProperty.Register(
                nameof(Label),
                typeof(string),
                typeof(HotKeyDescription),
                new PropertyMetadata(null));

        /// <summary>
        /// The command property
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
                DependencyProperty.Register(
                nameof(Command),
                typeof(ICommand),
                typeof(HotKeyDescription),
                new PropertyMetadata(null));

        /// <summary>
        /// Determines whether the specified item is, or is eligible to be, its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns><see langword="true"/> if the item is, or is eligible to be, its own container; otherwise, <see langword="false"/>.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Buttons supplied as items are shown directly instead of being wrapped in a generated
            // container. Any other item gets the default container.
            return item is ButtonBase;
        }
    }
}
