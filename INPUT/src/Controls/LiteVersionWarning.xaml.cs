using System.Windows.Controls;

namespace INPUT.Controls
{
    /// <summary>
    /// Interaction logic for LiteVersionWarning.xaml
    /// </summary>
    public partial class LiteVersionWarning : UserControl
    {
        /// <summary>
        /// All content and behaviour come from the XAML.
        /// </summary>
        public LiteVersionWarning()
        {
            InitializeComponent();
        }
    }
}
