/*
 * Turns a bound input node into a preview object whose Image property fills in asynchronously from
 * the bitmap service. Each preview registers with the messenger for loaded-frame updates. When an
 * update names the same original file path and no image exists yet, the preview retries the load.
 * That path comparison uses the file node resolved during loading.
 */
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Messages;
using INPUT.Services;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;

namespace INPUT.Views.FileList;

public partial class InputPreviewConverter : MarkupValueConverter {
    public override object Convert(
        object? value, Type targetType, object? parameter, CultureInfo culture
    ) {
        // Values that are not input nodes yield UnsetValue, so the binding falls back to its
        // default.
        return value is not IInputNode node
            ? DependencyProperty.UnsetValue
            : new Preview(node);
    }

    private partial class Preview : ObservableObject {
        private IMessenger Messenger { get; } = Locator.GetRequiredService<IMessenger>();

        public Preview(IInputNode node) {
            Messenger.Register<Preview, UpdateWithLoadedFramesMessage>(
                this, (p, m) => p.Receive(m)
            );
            _SourceNode = node;
            Load(node);
        }

        private async Task Load(IInputNode node) {
            Locator.GetRequiredServices<IBitmapService, IFileList, ILogger<
                InputPreviewConverter>>(
                out var bitmapService,
                out var fileList,
                out var logger
            );
            try {
                // The file node is stored before the image request, so Receive can still match
                // messages when the image request throws.
                _FileNode = fileList.ResolveFileNode(node);
                Image = await bitmapService.GetPreviewImage(node, CancellationToken.None);
            }
            catch (Exception ex) {
                logger.LogError(
                    ex, "Failed to load preview image for {Node}"
                );
            }
        }

        private void Receive(UpdateWithLoadedFramesMessage message) {
            // The comparison ignores case. A missing file node or file info makes the path null,
            // which a non-null message path never equals, so nothing reloads.
            if (Image is not null || !string.Equals(
                    message.FilePath, _FileNode?.FileInfo?.OriginalFilePath,
                    StringComparison.OrdinalIgnoreCase
                )) {
                return;
            }

            Load(_SourceNode);
        }

        [ObservableProperty]
        private ImageSource? _Image;

        private readonly IInputNode _SourceNode = null!;
        private FileInputNode? _FileNode;
    }
}
