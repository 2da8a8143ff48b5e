using System.Windows.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Pdf;
using Windows.Data.Pdf;

namespace INPUT.ViewModels.Tabs.Tools;

/// <summary>
/// One page of a PDF document shown as a thumbnail; PageNumber starts at 1.
/// </summary>
public partial class PdfThumbnail(PdfDocument document, int pageNumber) : ObservableObject
{
    private BitmapImage? _Image;

    [ObservableProperty]
    private bool _IsThumbnailSelected;

    public int PageNumber { get; } = pageNumber;

    public int PageIndex => PageNumber - 1;

    public async Task<BitmapImage?> GetImageAsync() =>
        _Image ??= await PdfHelper.PdfBytesToBitmapAsync(document, (uint)PageIndex);
}
