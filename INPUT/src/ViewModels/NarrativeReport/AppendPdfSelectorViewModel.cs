/*
 * Builds a dialog that offers PDF file nodes for appending and records which ones the user picked.
 * The static factory creates the dialog through dependency injection, then fills the choices from
 * the file list. The affirmative command stores the selection before the base dialog's affirmative
 * handling runs.
 */
using System.Collections;
using System.IO;
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Utilities;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using FileInfoExtensions = INPUT.Lib.Utilities.FileInfoExtensions;
using FileInputNode = INPUT.ViewModels.Nodes.FileInputNode;


namespace INPUT.ViewModels.NarrativeReport;

public partial class AppendPdfSelectorViewModel : DialogViewModel
{
    private IFileList FileList { get; }

    [ObservableProperty]
    private IList<FileInputNode> _PdfFiles = [];

    public IReadOnlyList<FileInputNode> Selection { get; private set; } = [];

    public AppendPdfSelectorViewModel(
        IMessenger messenger, IFileList fileList, IDispatcher dispatcher) :
        base(messenger, dispatcher)
    {
        FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        AffirmativeCommand = new RelayCommand<IList>(SelectFiles);
    }

    private void SelectFiles(IList? selected)
    {
        try
        {
            // Items that are not FileInputNode are dropped, and a null list becomes an empty
            // selection.
            Selection = selected?.OfType<FileInputNode>().ToArray() ?? [];
        }
        finally
        {
            // Sits in the finally block so the dialog still reaches its affirmative step even if
            // building the selection throws.
            OnAffirmative();
        }
    }

    public static async Task<AppendPdfSelectorViewModel> CreateAndGenerateChoices(
        IServiceProvider serviceProvider)
    {
        var dialog = ActivatorUtilities.CreateInstance<AppendPdfSelectorViewModel>(serviceProvider);
        // Keeps nodes whose metadata loaded successfully and whose path names an existing file
        // that IsPdfFile accepts.
        var pdfFiles = await dialog.FileList
            .GetAllInputNodes()
            .OfType<FileInputNode>()
            .ToAsyncEnumerable()
            .Where(x => x.MetadataLoadStatus == MetadataLoadStatus.Success &&
                        x.FilePath != null)
            .Where(x => new FileInfo(x.FilePath!) is { Exists: true } fileInfo &&
                        fileInfo.IsPdfFile())
            .ToListAsync()
            .ConfigureAwait(false);
        dialog.PdfFiles = pdfFiles;
        return dialog;
    }
}
