/*
 * Converts a sequence of camera view models into one comma-separated string of their names for
 * display bindings.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Properties;
using INPUT.ViewModels.Mapping.ProjectMap;

using Microsoft.Extensions.DependencyInjection;

using System;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Views.Mapping.ProjectMap
{
    public class CameraCollectionToStringConverter : System.Windows.Data.IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
        {
            // Null or any value that is not a camera sequence yields null.
            if (value is not IEnumerable<CameraViewModel> cameras) return null;

            // Cameras named "North" and "Gate" give "North, Gate"; an empty sequence gives an
            // empty string.
            return string.Join(", ", cameras.Select(c => c.Name));
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
        {
            throw new NotImplementedException();
        }
    }
}
