/*
 * A XAML markup extension that supplies a binding to its own Value flag. The flag is true when the
 * feature toggle does not report the lite version. It is recomputed each time a
 * LicenseUpdatedMessage arrives through the messenger, and the binding's converter maps it for the
 * target property.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Licensing;

namespace INPUT.MarkupExtensions;

[ObservableObject]
public partial class IsProApp : MarkupExtension, IRecipient<LicenseUpdatedMessage>
{
    private readonly IFeatureToggle _FeatureToggle;

    [ObservableProperty]
    private bool _Value;

    public BindingMode Mode { get; set; }

    /// <summary>
    /// XAML needs a parameterless constructor; the null arguments make the other constructor fall
    /// back to the service locator.
    /// </summary>
    public IsProApp() : this(null!, null!)
    { }

    public IsProApp(IFeatureToggle featureToggle = null!, IMessenger messenger = null!)
    {
        _FeatureToggle = featureToggle ?? Locator.GetRequiredService<IFeatureToggle>();
        messenger ??= Locator.GetRequiredService<IMessenger>();
        // RegisterAll subscribes this instance for each IRecipient interface it implements.
        messenger.RegisterAll(this);
        // Sets the initial value; Receive ignores its message, so null is accepted.
        Receive(null);
    }

    public override object ProvideValue(System.IServiceProvider serviceProvider)
    {
        // Binding to this instance lets the change notifications of the generated Value property
        // update the target.
        return new Binding
        {
            Source = this,
            Path = new PropertyPath("Value"),
            Mode = Mode,
            Converter = new IsProAppValueConverter()
        }.ProvideValue(serviceProvider);
    }

    public void Receive(LicenseUpdatedMessage? message)
    {
        Value = !_FeatureToggle.IsLiteVersion();
    }

    private partial class IsProAppValueConverter : IValueConverter
    {
        // As the app's other boolean converters: Visibility targets get Visible/Collapsed, others the bool.
        public object Convert(object? value, System.Type targetType, object? parameter, System.Globalization.CultureInfo? culture) =>
            targetType == typeof(System.Windows.Visibility)
                ? value is true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed
                : value is true;

        public object? ConvertBack(object? value, System.Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
        {
            // Conversion runs only from source to target.
            throw new System.NotSupportedException();
        }
    }
}
