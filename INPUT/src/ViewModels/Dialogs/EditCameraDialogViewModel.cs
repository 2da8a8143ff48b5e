/*
 * Lets the user edit one camera's name, color and GPS position through a dialog. Assigning a
 * camera copies its current values into the bindable fields. On confirmation those values are
 * written back, and the position is also pushed into every input node's metadata. A snapshot taken
 * before writing is compared with the result, and a ProjectItemChangedMessage is sent only when
 * something actually changed.
 */
using CommunityToolkit.Mvvm.Input;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Messages;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Nodes;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.ViewModels.Mapping.ProjectMap;

using System.Collections.Immutable;
using System.Windows.Media;

namespace INPUT.ViewModels.Dialogs;

public partial class EditCameraDialogViewModel(IMessenger messenger, IDispatcher dispatcher)
    : DialogViewModel(messenger, dispatcher)
{
    [ObservableProperty] private string? _Name;
    [ObservableProperty] private Color? _Color;
    [ObservableProperty] private double? _Latitude;
    [ObservableProperty] private double? _Longitude;

    private CameraViewModel? _Camera;

    /// <summary>
    /// The camera being edited; setting one loads its values into the dialog.
    /// </summary>
    public CameraViewModel? Camera
    {
        get => _Camera;
        set
        {
            // Setting null only drops the camera reference; the edit fields keep whatever values
            // they last held.
            if (value is null)
                _Camera = null;
            else
                LoadCameraData(value);
        }
    }

    public void LoadCameraData(CameraViewModel camera)
    {
        this._Camera = camera;
        Name = camera.Name;
        Color = camera.Color;
        Latitude = camera.GpsData?.Latitude;
        Longitude = camera.GpsData?.Longitude;
    }

    protected override void OnAffirmative()
    {
        // With no camera assigned, nothing is written, but the base confirmation still runs.
        if (_Camera is not null)
        {
            var camera = _Camera;
            // Taken before any write so that Matches later compares the old values against the new
            // ones.
            var oldProps = new CameraProperties(camera);
            camera.Name = Name!;
            // A cleared color keeps the camera's existing color.
            camera.Color = Color ?? camera.Color;

            // The location is applied only when both coordinates have values; if either is null,
            // the camera's GPS data and node metadata stay as they were.
            if (this is { Latitude: double lat, Longitude: double lon })
            {
                var loc = new GpsLocation(lat, lon);
                camera.InputNodes.ForEach(n => n.NodeMetadata.SetLocationLatLong(loc));

                var gps = camera.GpsData;
                if (gps is not null)
                {
                    // The with-expression keeps the other GPS fields and replaces only Location.
                    camera.GpsData = gps with { Location = loc };
                }
                else
                {
                    camera.GpsData = new(loc);
                }
            }

            // Confirming without edits sends no message, because all four snapshot fields compare
            // equal.
            if (!oldProps.Matches(camera))
            {
                Messenger.Send(new ProjectItemChangedMessage());
            }
        }

        base.OnAffirmative();
    }

    /// <summary>
    /// The record struct's generated equality compares name, color, latitude and longitude field by
    /// field.
    /// </summary>
    private readonly record struct CameraProperties(
        string? Name,
        Color Color,
        double? Lat,
        double? Lon)
    {
        public CameraProperties(CameraViewModel camera):this(
            camera.Name,
            camera.Color,
            camera.GpsData?.Location.Latitude,
            camera.GpsData?.Location.Longitude)
        {}

        public bool Matches(CameraViewModel camera) => this == new CameraProperties(camera);
    }
}
