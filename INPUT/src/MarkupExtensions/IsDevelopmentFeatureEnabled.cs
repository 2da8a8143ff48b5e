/*
 * Supplies a XAML binding that reports whether a given feature is enabled. Each Feature value gets
 * one ObservableFeature, cached in a static dictionary, so every markup use of the same feature
 * binds to the same source. That source reads the feature manager when created and again whenever
 * a Versioning options change token fires, and disposes its change registration on the application
 * shut-down message. In design mode no services are resolved and the value falls back to whether a
 * debugger is attached.
 */
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Views;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Microsoft.FeatureManagement;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;
using System.Windows.Markup;

namespace INPUT.MarkupExtensions;

public partial class IsDevelopmentFeatureEnabled : MarkupExtension
{
    /// <summary>
    /// Entries are added per feature and never removed, so a source lives for the rest of the
    /// process.
    /// </summary>
    private static ConcurrentDictionary<Feature, ObservableFeature> Sources { get; } = new();
    public Feature Feature { get; init; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // The static factory captures nothing; the feature arrives as its argument.
        var source = Sources.GetOrAdd(
            Feature,
            static f => new ObservableFeature(f));

        // Binding.ProvideValue builds the expression for the target property; the converter turns
        // Value into a bool.
        return new Binding(nameof(ObservableFeature.Value))
        {
            Source = source,
            Mode = BindingMode.OneWay,
            Converter = new EnabledConverter(),
        }.ProvideValue(serviceProvider);
    }

    private sealed partial class ObservableFeature : ObservableObject, IDisposable
    {
        [ObservableProperty]
        [SuppressMessage(category: "ReSharper", checkId: "RedundantNameQualifier", Justification = "Code Generator requirements")]
        private bool _Value;

        private bool _DisposedValue;

        private IDisposable? OnChangeRegistration { get; set; }
        private IFeatureManager? Manager { get; init; }
        private Feature Feature { get; init; }

        public ObservableFeature(Feature feature)
        {
            Feature = feature;

            // Services are resolved only at run time, so the designer leaves Manager null.
            if (!WpfMvvmExtensions.IsInDesignMode)
            {
                Locator.GetRequiredServices(
                    out IFeatureManager manager,
                    out IMessenger messenger,
                    out IEnumerable<IOptionsChangeTokenSource<Versioning>> optionChangeTokenSources);

                Manager = manager;

                messenger.Register<ObservableFeature, ApplicationShutDownMessage>(
                    this,
                    static (@this, _) => @this.UnregisterOnChangeRegistration());

                foreach (var optionChangeTokenSource in optionChangeTokenSources)
                {
                    // OnChange re-subscribes after each firing and passes this as state, so the
                    // static lambda refreshes this instance.
                    OnChangeRegistration = ChangeToken.OnChange
                    (
                        optionChangeTokenSource.GetChangeToken,
                        static o => o.Refresh(),
                        this
                    );
                }
            }

            // Runs in both modes: with a null Manager, Value becomes Debugger.IsAttached.
            Refresh();
        }

        /// <summary>
        /// ConfigureAwait(false) means the Value setter may run on a thread-pool thread.
        /// </summary>
        [SuppressMessage(category: "ReSharper", checkId: "AsyncVoidEventHandlerMethod", Justification = "False Positive.")]
        private async void Refresh() =>
            Value = Manager is not null
                ? await Manager.IsEnabledAsync(Feature).ConfigureAwait(false)
                : Debugger.IsAttached;

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops.
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    UnregisterOnChangeRegistration();
                }

                _DisposedValue = true;
            }
        }
        public void Dispose() => Dispose(true);

        private void UnregisterOnChangeRegistration()
        {
            OnChangeRegistration?.Dispose();
            OnChangeRegistration = null;
        }
    }

    private class EnabledConverter : BooleanValueConverterBase
    {
        /// <summary>
        /// Only a boxed true yields true; null or any other value yields false.
        /// </summary>
        public override bool Convert(object value, object parameter) => value is true;
    }
}
