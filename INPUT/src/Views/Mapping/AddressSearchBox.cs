/*
 * A WPF templated control turns typed text into address suggestions from the ArcGIS World
 * geocoding service and reports the chosen address through AddressSelected. The constructor
 * resolves a logger and starts creating the locator without waiting for it. OnApplyTemplate wires
 * the named text box, list and popup parts. Text changes fetch suggestions into the list and open
 * the popup. Arrow keys move the highlight, and Enter or a list selection raises the event with a
 * label. Any template part may be missing, so each handler checks its part for null first.
 */
using CommunityToolkit.Mvvm;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Location;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Security;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using INPUT.Lib;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace INPUT.Views.Mapping;

[TemplatePart(Name = "PART_SearchBox", Type = typeof(TextBox))]
[TemplatePart(Name = "PART_SuggestionsList", Type = typeof(ListBox))]
[TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
public partial class AddressSearchBox : ItemsControl
{
    static AddressSearchBox()
    {
        // The default style is looked up by this control's own type, which is where the template
        // holding the PART_ elements is expected to come from.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(AddressSearchBox), new FrameworkPropertyMetadata(typeof(AddressSearchBox)));
    }
    public event Action<string> AddressSelected;
    private ILogger<AddressSearchBox> Logger { get; }

    public AddressSearchBox()
    {
        // In the designer no services are resolved and no geocoder is created, so Logger and
        // _Geocoder stay null.
        if (WpfMvvmExtensions.IsInDesignMode) return;
        Logger = Locator.GetRequiredService<ILogger<AddressSearchBox>>();
        // Initialize is async void and is not awaited, so the constructor returns before the
        // geocoder exists; text typed before then only closes the popup.
        Initialize();
    }

    private TextBox _SearchBox;
    private ListBox _SuggestionsList;
    private Popup _Popup;
    private LocatorTask _Geocoder;

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        if (GetTemplateChild("PART_SearchBox") is TextBox searchBox)
        {
            _SearchBox = searchBox;
            // Registered with handledEventsToo set to true so arrow and Enter keys reach the
            // handler even after the TextBox has marked them handled.
            _SearchBox.AddHandler(KeyDownEvent, new KeyEventHandler(SearchBoxOnKeyDown), true);
            _SearchBox.TextChanged += SearchBoxOnTextChanged;
            _SearchBox.LostFocus += SearchBoxLostFocus;
        }

        if (GetTemplateChild("PART_SuggestionsList") is ListBox suggestionList)
        {
            _SuggestionsList = suggestionList;
            _SuggestionsList.DisplayMemberPath = "Label";
            _SuggestionsList.SelectionChanged += SuggestionsListOnSelectionChanged;
        }

        if (GetTemplateChild("PART_Popup") is Popup popup)
        {
            _Popup = popup;
        }
    }

    public void ClosePopup()
    {
        if (_Popup is not null)
        {
            _Popup.IsOpen = false;
        }
    }

    private void SearchBoxLostFocus(object sender, RoutedEventArgs e)
    {
        ClosePopup();
    }

    private async void Initialize()
    {
        // Without an API key the geocoder is never created, so suggestions stay off for the life
        // of this control.
        if (string.IsNullOrWhiteSpace(ArcGISRuntimeEnvironment.ApiKey))
        {
            Logger.LogWarning("API Key can't be empty.");
            return;
        }
        try
        {
            _Geocoder = await LocatorTask.CreateAsync(new Uri("https://geocode-api.arcgis.com/arcgis/rest/services/World/GeocodeServer"));
        }catch (Exception ex)
        {
            // The failure is only logged at trace level; _Geocoder stays null, and typing then
            // just closes the popup.
            Logger.LogTrace(ex, "Failed to create Locator Task.");
        }
    }

    private void SuggestionsListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only the first newly added SuggestResult counts; a pure deselection gives null and
        // returns before the popup is touched.
        var selected = e.AddedItems.OfType<SuggestResult>().FirstOrDefault();
        switch (selected)
        {
            case null:
                return;
            // If there is no text box, no case matches and no event is raised, but the popup is
            // still closed below.
            case not null when _SearchBox is not null:
                // The text handler is detached while the label is written so that setting the text
                // does not start another suggestion request.
                _SearchBox.TextChanged -= SearchBoxOnTextChanged;
                _SearchBox.Text = selected.Label;
                _SearchBox.TextChanged += SearchBoxOnTextChanged;
                AddressSelected?.Invoke(selected.Label);
                break;
        }

        if (_Popup is not null)
        {
            _Popup.IsOpen = false;
        }
    }

    /// <summary>
    /// Typing asks the geocoder for suggestions and shows them in the popup; empty text or no
    /// geocoder closes it.
    /// </summary>
    private async void SearchBoxOnTextChanged(object sender, TextChangedEventArgs e)
    {
        var text = _SearchBox?.Text;
        if (_Geocoder is null || string.IsNullOrWhiteSpace(text) || _SuggestionsList is null)
        {
            ClosePopup();
            return;
        }

        try
        {
            var suggestions = await _Geocoder.SuggestAsync(text);
            // A newer edit may have changed the text while waiting; only the latest text is shown.
            if (_SearchBox?.Text != text)
                return;

            _SuggestionsList.ItemsSource = suggestions;
            if (_Popup is not null)
                _Popup.IsOpen = suggestions.Count > 0;
        }
        catch (Exception ex)
        {
            Logger.LogTrace(ex, "Failed to get address suggestions.");
        }
    }

    private void SearchBoxOnKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {

            // Down wraps from last to first: with 3 items, index 2 gives (2+1)%3 = 0, and no
            // selection (-1) also gives 0. The selection handler is detached so browsing does not
            // raise AddressSelected before Enter.
            case Key.Down when _SuggestionsList?.Items.Count > 0:
                _SuggestionsList.SelectionChanged -= SuggestionsListOnSelectionChanged;
                _SuggestionsList.SelectedIndex = (_SuggestionsList.SelectedIndex + 1) % _SuggestionsList.Items.Count;
                _SuggestionsList.SelectionChanged += SuggestionsListOnSelectionChanged;
                break;
            case Key.Up when _SuggestionsList is not null:
                var index = _SuggestionsList.SelectedIndex - 1;
                _SuggestionsList.SelectionChanged -= SuggestionsListOnSelectionChanged;
                // Index 0 or no selection (-1) wraps to the last item; with an empty list Count-1
                // is -1, which clears the selection.
                _SuggestionsList.SelectedIndex = index < 0 ? _SuggestionsList.Items.Count - 1 : index;
                _SuggestionsList.SelectionChanged += SuggestionsListOnSelectionChanged;
                break;
            case Key.Enter:
            {
                if (_SearchBox is not null && _SuggestionsList?.SelectedItem is SuggestResult suggestion)
                {
                    _SearchBox.TextChanged -= SearchBoxOnTextChanged;
                    _SearchBox.Text = suggestion.Label;
                    _SearchBox.TextChanged += SearchBoxOnTextChanged;
                    AddressSelected?.Invoke(suggestion.Label);
                }
                else
                {
                    // With no highlighted suggestion, Enter reports the raw typed text, or an
                    // empty string if there is no text box.
                    AddressSelected?.Invoke(_SearchBox?.Text ?? string.Empty);
                }

                if (_Popup is not null)
                {
                    _Popup.IsOpen = false;
                }

                break;
            }
        }
    }
}
