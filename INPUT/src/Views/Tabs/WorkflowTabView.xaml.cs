/*
 * Wires the designer canvas to the workflow view model. It supplies the canvas's callback for
 * adding inputs, which skips inputs already among the file list's input nodes. It re-checks
 * whether the workflow can run when a connection changes, and it clips the canvas on resize.
 */
using INPUT.Interfaces;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.Views.Diagram;
using INPUT.Views.Diagram.DiagramDesigner;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace INPUT.Views.Tabs
{
    public partial class WorkflowTabView
    {
        /// <summary>
        /// This is null when the DataContext is absent or of another type, so callers must check
        /// it.
        /// </summary>
        private WorkflowTabViewModel ViewModel => DataContext as WorkflowTabViewModel;
        public WorkflowTabView()
        {
            InitializeComponent();

            designerCanvas.AddInputItem = AddInput;

            CommandBindings.Add(new CommandBinding(command: DesignerCanvas.ConnectionChanged, executed: OnConnectionChanged));
        }

        private void OnConnectionChanged(object sender, ExecutedRoutedEventArgs e)
        {
            // Runs on the UI thread, and does nothing while no view model is attached.
            Dispatcher.Invoke(() =>
            {
                if (ViewModel is null)
                    return;
                ViewModel.ExecuteWorkflowCommand.NotifyCanExecuteChanged();
            });
        }

        private IDiagramItem AddInput(IInputNode input, bool allowAutoConnect)
        {
            // Returns null, adding nothing, when an existing input node has the same Id; otherwise
            // the canvas adds a BrokenNode item.
            if (FileListMixins.GetAllInputNodes(Lib.Locator.GetRequiredService<IFileList>()).Any(x => x.Id == input.Id))
                return null;
            return designerCanvas.AddItem<BrokenNode>(input, allowAutoConnect: allowAutoConnect);
        }


        private void designerCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Extending the clip 100 px left keeps content just past the left edge visible. For
            // example, a 500x300 canvas gets the rect (-100, 0, 600, 300).
            designerCanvas.Clip = new RectangleGeometry
            {
                Rect = new Rect(x: -100, y: 0, width: e.NewSize.Width + 100, height: e.NewSize.Height),
            };
        }
    }
}
