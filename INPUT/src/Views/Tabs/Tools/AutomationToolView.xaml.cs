using System.Windows.Controls;

namespace INPUT.Views.Tabs.Tools
{
    /// <summary>
    /// Interaction logic for AutomationToolView.xaml
    /// </summary>
    public partial class AutomationToolView : Page
    {
        /// <summary>
        /// Page has no content or logic beyond its XAML.
        /// </summary>
        public AutomationToolView()
        {
            InitializeComponent();
        }
    }
}
