namespace INPUT.Views
{
    /// <summary>
    /// Interaction logic for SearchFilterView.xaml
    /// </summary>
    public partial class SearchFilterView
    {
        public SearchFilterView()
        {
            // Only loads the XAML.
            InitializeComponent();
        }
    }
}
