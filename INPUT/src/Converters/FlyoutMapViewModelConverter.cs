/*
 * Wraps a bound input node in a new FlyoutMapViewModel loaded from it, with the feature manager
 * and time-zone provider supplied by the service locator.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using CommunityToolkit.Mvvm;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Nodes;
using Microsoft.FeatureManagement;

namespace INPUT.Converters
{
    public class FlyoutMapViewModelConverter : MarkupValueConverter
    {
        private IFeatureManager FeatureManager { get; }

        public FlyoutMapViewModelConverter()
        {
            // In the designer the locator isn't queried and FeatureManager stays null.
            if (WpfMvvmExtensions.IsInDesignMode)
            {
                FeatureManager = null!;
                return;
            }

            // The feature manager is resolved once per converter instance, while the time-zone
            // provider is resolved again on every conversion.
            FeatureManager = Locator.GetRequiredService<IFeatureManager>();
        }
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null and non-node values leave the property unset.
            if (value is not BaseInputNode node)
                return DependencyProperty.UnsetValue;

            // A fresh view model is built on every conversion, so nothing from a previous one
            // carries over when the node changes or the binding re-evaluates.
            var result = new FlyoutMapViewModel(FeatureManager, Locator.GetRequiredService<ITimeZoneProvider>());
            result.LoadFromNode(node);
            return result;
        }
    }
}
