/*
 * Backs a PDF viewer for one input node: Load stores the node and asks the PDF service for an
 * annotated document address, which becomes the viewer's source. TryInterrogate reads a node id
 * from a clicked link's query string, looks the node up in the file list and runs the interrogate
 * command when it allows that node. Key presses are handed to the owning interrogate tab.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Web;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Commands;
using INPUT.Interfaces;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;

namespace INPUT.ViewModels.Interrogate;

public partial class PdfViewerViewModel : ObservableRecipient, IHandleKeyPress
{
    [ObservableProperty]
    Uri? _Source;

    [ObservableProperty]
    PdfFileInputNode _Node;

    private IPdfService PdfService { get; }

    public IFileList FileList { get; }

    public IInterrogateCommands Commands { get; }

    public InterrogateTabViewModel InterrogateViewModel { get; }

    public PdfViewerViewModel(
        IPdfService pdfService,
        IFileList fileList,
        IInterrogateCommands commands,
        InterrogateTabViewModel interrogateViewModel)
    {
        PdfService = pdfService ?? throw new ArgumentNullException(nameof(pdfService));
        FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        Commands = commands ?? throw new ArgumentNullException(nameof(commands));
        InterrogateViewModel = interrogateViewModel ?? throw new ArgumentNullException(nameof(interrogateViewModel));
    }

    public async Task Load(PdfFileInputNode node)
    {
        Node = node;
        // Clearing Source first raises a change even when the service returns the same address, so
        // the viewer reloads.
        Source = null;
        Source = await PdfService.AnnotateForPdfViewer(node).ConfigureAwait(false);
    }

    public bool TryInterrogate(Uri uri)
    {
        var queryParameters = HttpUtility.ParseQueryString(uri.Query)
            .Get("id");

        // A missing id, a non-GUID value, an unknown node or a refusing command each return false
        // and leave the command unrun.
        if (queryParameters is not { } idParameter
        || !Guid.TryParse(idParameter, out var nodeId)
        || FileList.GetNodeById(nodeId) is not BaseInputNode node
        || !Commands.RequestInterrogateCommand.CanExecute(node))
        {
            return false;
        }

        Commands.RequestInterrogateCommand.Execute(node);
        return true;
    }

    public async Task OnKeyPress(KeyEventArgs keyEventArgs)
        => await InterrogateViewModel.OnKeyPress(keyEventArgs).ConfigureAwait(false);
}
