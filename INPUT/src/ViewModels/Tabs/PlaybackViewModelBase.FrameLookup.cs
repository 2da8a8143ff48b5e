/*
 * Looks up the frame for a player's frame data in a file index. An index that is already loaded is
 * awaited directly on the caller's context, while a lookup in an unloaded index is run on the
 * thread pool.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Interfaces;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models.Framing;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using System.IO;
using Bitmap = System.Windows.Media.Imaging.BitmapSource;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using Settings = INPUT.Properties.Settings;
using Stream = INPUT.Lib.Models.Stream;
using Frame = INPUT.Lib.Models.Framing.Frame;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;

namespace INPUT.ViewModels.Tabs
{
    public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
    {
        private async ValueTask<Frame> GetFrameFromIndex(
            IIndex index,
            IFrameData frameData)
        {
            if (index.IsLoaded)
                return await index.GetFrame(frameData);
            
            // Task.Run moves the whole lookup, including its synchronous start, off the calling
            // thread, which is often the UI thread for player events.
            return await Task.Run(async () => await index.GetFrame(frameData));
        } 
    }
}
