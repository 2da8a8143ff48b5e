using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Properties;
using Telerik.Windows.Controls.Spreadsheet;
using Telerik.Windows.Controls.Spreadsheet.Worksheets.Layers;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace INPUT.Views.Interrogate;

/// <summary>
/// Interaction logic for SpreadsheetViewer.xaml.
/// </summary>
public partial class SpreadsheetViewer
{
    /// <summary>
    /// Identifies the <see cref="File"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FileProperty =
        DependencyProperty.Register(
            nameof(File),
            typeof(FileInfo),
            typeof(SpreadsheetViewer),
            new PropertyMetadata(null, (o, _) => ((SpreadsheetViewer)o).OnFileChanged()));

    /// <summary>
    /// Gets or sets the file.
    /// </summary>
    public FileInfo? File
    {
        get => (FileInfo?)this.GetValue(SpreadsheetViewer.FileProperty);
        set => this.SetValue(SpreadsheetViewer.FileProperty, value);
    }

    /// <summary>
    /// Called when <see cref="File"/> changes.
    /// </summary>
    private async void OnFileChanged()
    {
        // A missing file, a file that no longer exists, or an extension no import-capable provider
        // lists all fall through to an empty workbook without showing an error.
        if (this.File is not null &&
            this.File.Exists &&
            SpreadsheetViewer.GetProvider(this.File, this.viewer.FormatProviders) is { } provider)
        {
            try
            {
                // The stream is disposed when the try block ends, so the import must finish
                // reading within this block.
                using var stream = this.File.OpenRead();
                var workbook = provider.Import(stream);

                this.viewer.Workbook = workbook;
            }
            catch
            {
                // Any failure while opening or importing lands here, so a locked file and a
                // corrupt workbook show the same generic message.
                Locator.GetRequiredServices<IDialogService, ILocalizer>(out var dialogService, out var localizer);

                await
                    dialogService.ShowErrorAsync(
                        localizer[LocalizationKey.Dialog_ErrorTitle_Text],
                        localizer[LocalizationKey.SpreadsheetViewer_UnknownError]);

                // Replaces whatever workbook was showing before, so a failed load never leaves the
                // previous file's contents on screen.
                this.viewer.Workbook = new Workbook();
            }
        }
        else
        {
            this.viewer.Workbook = new Workbook();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpreadsheetViewer"/> type.
    /// </summary>
    public SpreadsheetViewer()
    {
        this.InitializeComponent();
        // Binds File to a File property of the DataContext, so the page follows the bound item
        // without code setting it.
        this.SetBinding(SpreadsheetViewer.FileProperty, new Binding(nameof(this.File)));
        // Must be assigned before the control builds its worksheet layers, or the data validation
        // layer would remain.
        this.viewer.WorksheetUILayersBuilder = new ReadOnlyLayersBuilder();
    }

    /// <summary>
    /// Get a matching format provider.
    /// </summary>
    /// <param name="file">
    /// The file to get a provider for.
    /// </param>
    /// <param name="providers">
    /// The list of available providers.
    /// </param>
    /// <returns>
    /// Returns the provider that matches the <paramref name="file"/>; otherwise <see langword="null"/>.
    /// </returns>
    private static IWorkbookFormatProvider? GetProvider(FileInfo file, IEnumerable<IWorkbookFormatProvider> providers) =>
        providers
            .Where(x => x.CanImport)
            .FirstOrDefault(x =>
                                x.SupportedExtensions.Contains(file.Extension, StringComparer.InvariantCultureIgnoreCase));

    /// <summary>
    /// A layer builder that removes a worksheet UI layer for read-only viewing.
    /// </summary>
    private class ReadOnlyLayersBuilder : WorksheetUILayersBuilder
    {
        /// <inheritdoc />
        public override void BuildUILayers(
            Telerik.Windows.Controls.Spreadsheet.Layers.UILayerStack<WorksheetUILayerBase> uiLayers)
        {
            // The default layers are built first, and then only the data validation layer is taken
            // out by its name.
            base.BuildUILayers(uiLayers);

            uiLayers.Remove(nameof(DataValidationRibbonTabLayer));
        }
    }
}
