/*
 * Turns an eform into bindable state for a view: its fields, title, form type, page images and a
 * flag saying whether there is anything to show. LoadFromForm copies the plain values first, then
 * reads the file at ContentPath: one bitmap for an image form, or one bitmap per page for a PDF.
 * Any failure while reading sets the missing flag and logs the error. The generated observable
 * properties let each assignment notify the view.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Media.Imaging;
using Norderio.Partner.Api.Client.Eforms.Model;
using INPUT.Extensions;
using INPUT.Models;
using INPUT.Pdf;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using Norderio.Partner.Api.Client.Evidence;
using INPUT.Lib.Models;
using Stream = System.IO.Stream;

namespace INPUT.ViewModels.Evidence;

public partial class EformViewModel : ObservableObject
{
    public EformViewModel(ILogger<EformViewModel> logger)
    {
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public async Task LoadFromForm(NorderioEform eform)
    {
        Fields = eform.Fields?.ToList();
        Title = eform.Title;
        FormType = eform.FormType;
        // Missing only when there are no fields and the path is null or whitespace; a form with
        // fields but no file still counts as present.
        MissingFormData = eform.Fields?.Any() != true && string.IsNullOrWhiteSpace(eform.ContentPath);
        if (eform.ContentPath is not null)
        {
            List<BitmapImage> sources = new();
            try
            {
                if (eform.FormType == Models.FormType.Image)
                {
                    FileInfo fileInfo = new FileInfo(eform.ContentPath);
                    await using (Stream fileStream = fileInfo.OpenRead())
                    {
                        sources.Add(StreamToBitmapImage(fileStream));
                    }
                }
                else if (eform.FormType == Models.FormType.Pdf)
                {
                    using FileStream fileStream = File.OpenRead(eform.ContentPath);
                    var doc = await Windows.Data.Pdf.PdfDocument.LoadFromStreamAsync(fileStream.AsRandomAccessStream());
                    // Pages are rendered in order, so Images[i] is page i.
                    for (uint i = 0; i < doc.PageCount; i++)
                    {
                        sources.Add(await PdfHelper.PdfBytesToBitmapAsync(doc, i, 600).ConfigureAwait(false));
                    }
                }
                // Assigned only after every page loads, so a failure keeps the earlier Images; a
                // form type that is neither image nor PDF gets an empty list.
                Images = sources;
            }
            catch (Exception ex)
            {
                // Set even if fields exist, since the file could not be shown.
                MissingFormData = true;
                Log.FailedToLoadEformFile(_Logger, eform.ContentPath, eform.Title, ex);
            }
        }
    }

    private BitmapImage StreamToBitmapImage(Stream src)
    {
        BitmapImage Image = new();
        Image.BeginInit();
        Image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
        // OnLoad reads the whole stream during EndInit, so the caller may dispose the stream right
        // after this returns.
        Image.CacheOption = BitmapCacheOption.OnLoad;
        Image.UriSource = null;
        Image.StreamSource = src;
        Image.EndInit();
        // Freezing makes the bitmap read-only and usable from threads other than the one that
        // created it.
        Image.Freeze();

        return Image;
    }

    [ObservableProperty]
    private List<EformField>? _Fields;

    [ObservableProperty]
    private List<BitmapImage>? _Images;

    [ObservableProperty]
    private FormType? _FormType;

    [ObservableProperty]
    private string? _Title;

    [ObservableProperty]
    private bool _MissingFormData;

    private readonly ILogger<EformViewModel> _Logger;
}
