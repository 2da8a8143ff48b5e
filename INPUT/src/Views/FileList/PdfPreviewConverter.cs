/*
 * Renders the first page of a PDF file node into a frozen WPF bitmap 240 pixels wide, exposed
 * through an observable Image property. The converter returns a Preview only for file nodes whose
 * content type is Pdf. The preview starts rendering in its constructor, and Image stays null until
 * rendering finishes.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Converters;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;
using Windows.Data.Pdf;
using Windows.Storage;
using Windows.Storage.Streams;
using DependencyObject = System.Windows.DependencyObject;

namespace INPUT.Views.FileList;

public partial class PdfPreviewConverter : MarkupValueConverter {
    public override object Convert(
        object value, Type targetType, object parameter, System.Globalization.CultureInfo culture
    ) {
        return value is not FileInputNode {
            ContentType: ContentType.Pdf
        } node
            ? DependencyProperty.UnsetValue
            : new Preview(node);
    }

    private partial class Preview : ObservableObject {
        public Preview(FileInputNode node) { Load(node); }

        [ObservableProperty]
        private ImageSource? _Image;

        private async Task Load(FileInputNode node) {
            var file = await StorageFile.GetFileFromPathAsync(node.FilePath).AsTask().ConfigureAwait(false);
            var doc = await PdfDocument.LoadFromFileAsync(file);
            using var page = doc.GetPage(0);
            using var stream = new MemoryStream();
            // The height keeps the page's aspect ratio at a 240-pixel width; a 600 by 800 page
            // gives 800 × 0.4 = 320.
            await page.RenderToStreamAsync(
                stream.AsRandomAccessStream(), new PdfPageRenderOptions {
                    DestinationWidth = 240,
                    DestinationHeight = (uint)(page.Size.Height * (240d / page.Size.Width))
                }
            );

            // Rendering leaves the position at the stream's end, so the stream is rewound before
            // the bitmap decodes it.
            stream.Position = 0;

            var source = new BitmapImage();
            source.BeginInit();
            source.StreamSource = stream;
            // OnLoad decodes the image during EndInit, and Freeze makes the bitmap usable from
            // threads other than the one that created it.
            source.CacheOption = BitmapCacheOption.OnLoad;
            source.EndInit();
            source.Freeze();
            Image = source;
        }
    }
}
