/*
 * Records the current map view with its annotations, lets the user describe the recording, and
 * files it in the project. The dialog model's metadata is seeded from the viewpoint snapshot
 * first, then a capture message is sent and awaited, and only after recording finishes is the
 * dialog shown. If the user confirms, the video is copied into the chosen directory under its
 * title, and a file node carrying the dialog metadata is announced to the file list.
 */
using System.IO;
using System.Threading.Tasks;
using System;
using System.Windows;
using Norderio.Partner.Api.Client.Evidence.Api;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using INPUT.Converters;
using INPUT.Models;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Lib.Services;
using INPUT.Lib.Indexing;
using INPUT.ViewModels.Dialogs;
using INPUT.Views.Mapping.ProjectMap;
using INPUT.ViewModels.Nodes;
using System.Windows.Input;
using INPUT.Properties;
using INPUT.Views.Dialogs;
using Microsoft.Win32;
using Microsoft.Extensions.Configuration;
using Microsoft.Web.WebView2.Core;
using OpenCvSharp;
using Telerik.Windows.Controls.Map;
using Cursors = System.Windows.Input.Cursors;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using CommunityToolkit.Mvvm.Collections;
using Microsoft.FeatureManagement;
using Microsoft.Extensions.Options;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public partial class ProjectMapViewModel : ObservableObject, IProjectMapSaveData, IHandleKeyPress
{
    /// <summary>
    /// Captures the current map with its annotations to a temp video, asks the user for its
    /// details, then copies it into the project's map images folder and adds it to the file list.
    /// </summary>
    /// <summary>
    /// The user is asked for the output directory only once; the choice is kept in
    /// CaptureDirectory after that.
    /// </summary>
    private DirectoryInfo GetProjectMapImageDirectory() =>
        CaptureDirectory ??= DialogService.GetDirectoryFromUser();

    private async Task ProcessAndSaveCapturedVideoAsync()
    {
        MapCaptureDialogViewModel logic = MapCaptureViewModelFactory();
        // Reads the property once, so the null check and both coordinate reads use the same
        // snapshot.
        MapViewpointData currentViewpointSnapshot = CurrentViewpointSnapshot;
        if (currentViewpointSnapshot != null)
        {
            // The location is set only when a camera is playing and has GPS data, while the map
            // center is set whenever a snapshot exists.
            MapGps? gps = PlayingCamera?.GpsData;
            if (gps != null)
            {
                logic.Metadata.SetLocationLatLong(new GpsLocation(gps.Latitude, gps.Longitude));
            }
            logic.Metadata.SetMapCenter(new GpsLocation(currentViewpointSnapshot.Latitude, currentViewpointSnapshot.Longitude));
        }
        // Every capture uses this same temp path.
        string tempFilePath = Path.Combine(TempFileManager.GetTempDirectory(), "CaptureVideo.mp4");
        CaptureMapAnnotationsMessage captureMessage = new CaptureMapAnnotationsMessage(tempFilePath);
        Messenger.Send(captureMessage);
        // Waits for the receiver to signal that recording is done, so the dialog and the copy see
        // a finished file; because of ConfigureAwait(false), the code after this may not run on
        // the UI thread.
        await captureMessage.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
        // If the dialog is not confirmed, nothing is copied or added.
        if (await DialogService.ShowDialog(logic).ConfigureAwait(continueOnCapturedContext: false))
        {
            DirectoryInfo directoryInfo = GetProjectMapImageDirectory();
            // A cancelled folder prompt leaves CaptureDirectory null, so nothing is saved and the
            // next capture asks again.
            if (directoryInfo != null)
            {
                string destinationPath = Path.Combine(directoryInfo.FullName, logic.Metadata.GetTitle() + ".mp4");
                // A title of "Site" gives "Site.mp4" in that folder, and the helper swaps in
                // another name if that file exists, because File.Copy without overwrite throws on
                // an existing target.
                destinationPath = PathHelper.GetUniqueFileName(destinationPath);
                File.Copy(tempFilePath, destinationPath);
                FileInputNode node = new FileInputNode(destinationPath);
                node.NodeMetadata.MergeMetadata(logic.Metadata);
                string folderName = Localizer.GetString(LocalizationKey.FileList_FolderName_ProjectMapImages);
                Messenger.Send(new AddNodeMessage(node, folderName));
            }
        }
    }
}
