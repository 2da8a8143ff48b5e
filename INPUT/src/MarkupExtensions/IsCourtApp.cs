/*
 * Supplies a XAML value through a one-time binding to a constant true, or false when Invert is
 * set, which the converter turns into Visible/Collapsed for Visibility targets or a bool
 * otherwise.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.MarkupExtensions;

[ObservableObject]
internal partial class IsCourtApp : MarkupExtension {
    public bool Invert { get; init; }

    public override object ProvideValue( IServiceProvider serviceProvider ) {
        var isCourtApp = true;

        // With Invert set, a Visibility target ends up Collapsed.
        if ( Invert ) {
            isCourtApp = !isCourtApp;
        }

        // OneTime fits a constant source, and the target property's type reaches the converter as
        // targetType.
        return new Binding {
            Converter = new IsCourtAppValueConverter(),
            Mode = BindingMode.OneTime,
            Source = isCourtApp
        }.ProvideValue( serviceProvider );
    }

    private partial class IsCourtAppValueConverter : IValueConverter {
        // As the app's other boolean converters: Visibility targets get Visible/Collapsed, others the bool.
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture ) =>
            targetType == typeof( System.Windows.Visibility )
                ? value is true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed
                : value is true;

        /// <summary>
        /// Only reached for a write-back, which a OneTime binding never performs.
        /// </summary>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture ) => throw new NotSupportedException();
    }
}
