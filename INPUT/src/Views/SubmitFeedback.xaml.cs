/*
 * Shows the feedback view; the view-model constructor runs the parameterless one, then sets the
 * view model as DataContext.
 */
using System.Windows;
using INPUT.ViewModels;

namespace INPUT.Views
{
    /// <summary>
    /// Interaction logic for SubmitFeedback.xaml
    /// </summary>
    public partial class SubmitFeedback
    {
        public SubmitFeedback()
        {
            InitializeComponent();
        }

        public SubmitFeedback(SubmitFeedbackViewModel viewModel)
            : this()
        {
            DataContext = viewModel;
        }
    }
}
