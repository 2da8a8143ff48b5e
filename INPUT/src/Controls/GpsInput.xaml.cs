/*
 * Keeps a GPS location and its separate latitude and longitude inputs in step, in both directions.
 * A new GpsData pushes its coordinates into Latitude and Longitude, and a change to either
 * coordinate rebuilds GpsData from that value and the other stored coordinate. These callbacks
 * call each other, and the loop stops once the coordinates are set to values they already hold,
 * because a dependency property raises no change callback for an equal value.
 */
using INPUT.Lib.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace INPUT.Controls
{
    /// <summary>
    /// Interaction logic for GpsInput.xaml
    /// </summary>
    public partial class GpsInput : UserControl
    {
        /// <summary>
        /// Binds two-way by default and pushes each change to the source at once, so a bound view
        /// model sees every coordinate edit without setting Mode or UpdateSourceTrigger.
        /// </summary>
        public static readonly DependencyProperty GpsDataProperty =
        DependencyProperty.Register(
         "GpsData",
         typeof(GpsLocation),
         typeof(GpsInput),
         new FrameworkPropertyMetadata
         {
             BindsTwoWayByDefault = true,
             DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
             PropertyChangedCallback = OnGpsDataPropertyChanged
         });

        /// <summary>
        /// A null or non-GpsLocation value leaves Latitude and Longitude as they were.
        /// </summary>
        private static void OnGpsDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GpsInput control)
            {
                if (e.NewValue is GpsLocation location)
                {
                    control.Latitude = location.Latitude;
                    control.Longitude = location.Longitude;
                }
            }
        }

        public GpsLocation GpsData
        {
            get => (GpsLocation)GetValue(GpsDataProperty);
            // SetCurrentValue keeps any binding on GpsData in place, so the callbacks can write a
            // new location without breaking the two-way link to the source.
            set => SetCurrentValue(GpsDataProperty, value);
        }


        /// <summary>
        /// Nullable so the field can start empty; the callback only runs once a value changes from
        /// this null default.
        /// </summary>
        public static readonly DependencyProperty LatitudeProperty =
            DependencyProperty.Register(
                "Latitude",
                typeof(double?),
                typeof(GpsInput),
                new PropertyMetadata(
                    null,
                    OnLatitudePropertyChanged));

        public static readonly DependencyProperty LongitudeProperty =
            DependencyProperty.Register(
                "Longitude",
                typeof(double?),
                typeof(GpsInput),
                new PropertyMetadata(
                    null,
                    OnLongitudePropertyChanged));



        /// <summary>
        /// When GpsData is null, the longitude starts at 0.0, so setting Latitude to 48.2 yields
        /// GpsData (48.2, 0.0). That change then sets Longitude from null to 0.0, which rebuilds
        /// GpsData with the same coordinates and ends there.
        /// </summary>
        private static void OnLatitudePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GpsInput control)
            {
                if (control.GpsData == null)
                {
                    // Clearing Latitude to null stores 0 as the latitude.
                    control.GpsData = new GpsLocation(((double?)e.NewValue).GetValueOrDefault(), 0.0);
                }
                else
                {
                    control.GpsData = new GpsLocation(((double?)e.NewValue).GetValueOrDefault(), control.GpsData.Longitude);
                }
            }
        }

        /// <summary>
        /// A null longitude leaves GpsData unchanged.
        /// </summary>
        private static void OnLongitudePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GpsInput control && e.NewValue != null)
            {
                if (control.GpsData == null)
                {
                    control.GpsData = new GpsLocation(0.0, (double)e.NewValue);
                }
                else
                {
                    control.GpsData = new GpsLocation(control.GpsData.Latitude, (double)e.NewValue);
                }
            }
        }

        public double? Latitude
        {
            get => (double?)GetValue(LatitudeProperty);
            set => SetValue(LatitudeProperty, value);
        }

        public double? Longitude
        {
            get => (double?)GetValue(LongitudeProperty);
            set => SetValue(LongitudeProperty, value);
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(bool),
                typeof(GpsInput),
                new FrameworkPropertyMetadata
                {
                    DefaultValue = false
                });

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public GpsInput()
        {
            InitializeComponent();
        }
    }
}
