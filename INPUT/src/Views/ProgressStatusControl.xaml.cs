namespace INPUT.Views
{
    /// <summary>
    /// Interaction logic for ProgressStatusControl.xaml
    /// </summary>
    public partial class ProgressStatusControl
    {
        /// <summary>
        /// Creates a new progress status control.
        /// </summary>
        public ProgressStatusControl()
        {
            // Has no code-behind logic and only loads the XAML.
            InitializeComponent();
        }
    }
}
