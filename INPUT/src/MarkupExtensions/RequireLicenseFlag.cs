/*
 * Turns a license feature into a live WPF binding. ProvideValue binds the target to this
 * instance's observable Value. Value is recomputed when Feature changes or when a
 * LicenseUpdatedMessage arrives through the messenger. The nested converter applies Invert and
 * yields either a Visibility or a bool.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Licensing;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;



#pragma warning disable CA1416
#nullable enable

namespace INPUT.MarkupExtensions
{
	[global::CommunityToolkit.Mvvm.ComponentModel.ObservableObject]
	public partial class RequireLicenseFlag : MarkupExtension, global::CommunityToolkit.Mvvm.Messaging.IRecipient<LicenseUpdatedMessage>
	{
		[global::CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
		bool _Value;

		LicenseFeature _Feature;

		public LicenseFeature Feature
		{
			get => _Feature;
			set
			{
				if (SetProperty(ref _Feature, value))
				{
					// Recompute at once so a newly set feature shows without waiting for a license
					// message. The argument is ignored, so null is fine.
					Receive(null);
				}
			}
		}

		public bool Invert { get; set; }
		public BindingMode Mode { get; set; }

		readonly IFeatureToggle _FeatureToggle;

		public RequireLicenseFlag()
		{
			// In the designer no services are resolved or registered, so _FeatureToggle stays
			// unset.
			if (!CommunityToolkit.Mvvm.WpfMvvmExtensions.IsInDesignMode)
			{
				_FeatureToggle = Locator.GetRequiredService<INPUT.Interfaces.IFeatureToggle>();

				IMessengerExtensions.RegisterAll(Locator.GetRequiredService<CommunityToolkit.Mvvm.Messaging.IMessenger>(), this);
			}
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Binding to this instance, rather than returning a fixed value, lets later license
			// updates reach the target.
			return new Binding { Source = this, Path = new PropertyPath(nameof(Value)), Mode = Mode, Converter = new HasFlagConverter(Invert) }.ProvideValue(serviceProvider);
		}

		/// <summary>
		/// LicenseFeature.None always gives false without asking the toggle.
		/// </summary>
		public void Receive(LicenseUpdatedMessage? _) => Value = Feature != LicenseFeature.None && _FeatureToggle.IsFeatureEnabled(Feature);

		partial record HasFlagConverter(bool Invert) : IValueConverter
		{
			// As the app's other boolean converters: Visibility targets get Visible/Collapsed, others the bool.
			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				// Works as an XOR, and a non-bool value counts as false. For example, Value true
				// with Invert true gives false, so a Visibility target gets Collapsed.
				var flag = value is true != Invert;
				return targetType == typeof(Visibility) ? (flag ? Visibility.Visible : Visibility.Collapsed) : flag;
			}

			/// <summary>
			/// Any write-back, such as from a TwoWay Mode, throws here.
			/// </summary>
			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
		}
	}
}

#pragma warning restore CA1416
