/*
 * Maintains a list of key/value filter rows and raises OnMetadataChanged whenever a row is added,
 * removed or edited. The keys offered for selection are display names taken from the categories
 * provider, computed once on first read of AvailableKeys. Each row maps its chosen display name
 * back to a metadata key through the same provider.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Collections;
using INPUT.Interfaces;
using INPUT.Models;

namespace INPUT.ViewModels;

internal record MainWindowViewChanged(ObservableObject OldValue, ObservableObject NewValue);
public partial class MetadataFilterViewModel : ObservableObject
{
    public ConcurrentCollection<MetadataFilterItem> Rows { get; } = new();
    private Lazy<INodeMetadataCategoriesProvider> CategoriesProvider { get; }
    private readonly Lazy<IReadOnlyList<string>> _AvailableKeys;
    public IReadOnlyList<string> AvailableKeys => _AvailableKeys.Value;

    public MetadataFilterViewModel(Lazy<INodeMetadataCategoriesProvider> categoriesProvider)
    {
        CategoriesProvider = categoriesProvider;
        // Lazy defers querying the provider until AvailableKeys is first read, and the list is
        // then cached, so later category changes are not reflected.
        _AvailableKeys = new(() => RefreshCategories(categoriesProvider.Value));
        // Adding or removing a row raises the change event through this handler.
        Rows.CollectionChanged += (_, _) => OnMetadataChanged?.Invoke(this, EventArgs.Empty);
    }
    public event EventHandler? OnMetadataChanged;

    private static IReadOnlyList<string> RefreshCategories(INodeMetadataCategoriesProvider nodeMetadataCategoriesProvider)
    {
        HashSet<string> included = new() { "RECORDED_AT", "JUNCTION_ID", "ROADWAY_NAME", "ROAD_NAME", "LOG_MILE", "LIGHT_AGENCY", "LIGHT_CONDITION", "WEATHER_CONDITION", "TIMEZONE_OFFSET" };
        // A built-in category lands here only when its display name differs from its key, so
        // built-ins whose name equals the key are never filtered out.
        HashSet<string> builtIn = new(nodeMetadataCategoriesProvider.GetBuiltInCategories()
            .Where(x=> x.DisplayName != x.MetadataKey)
            .Select(x=>x.MetadataKey));
        // A category is kept if its key is in the fixed set or is not in the built-in set. For
        // example, a non-built-in category is kept, while a built-in such as "JUNCTION_ID"
        // survives only because it is listed.
        return new RangeObservableCollection<string>([.. nodeMetadataCategoriesProvider.GetCurrentCategories().Where(category => included.Contains(category.MetadataKey) || !builtIn.Contains(category.MetadataKey)).Select(x=>x.DisplayName)]);
    }
    [RelayCommand]
    private void AddRowItem()
    {
        MetadataFilterItem metadataFilter = new(CategoriesProvider.Value);
        // Edits to a row's Key or Value reach listeners through this subscription.
        metadataFilter.PropertyChanged += OnMetadataFilterChanged;
        Rows.Add(metadataFilter);
    }
    [RelayCommand]
    private void RemoveRow(MetadataFilterItem row)
    {
        Rows.Remove(row);
        OnMetadataChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnMetadataFilterChanged(object? _, PropertyChangedEventArgs __) => OnMetadataChanged?.Invoke(this, EventArgs.Empty);
}
public partial class MetadataFilterItem : ObservableObject
{
    public MetadataFilterItem(INodeMetadataCategoriesProvider categoryProvider)
    {
        Suggestions = new();
        AvailableValues = new();
        Provider = categoryProvider;
    }

    public string MetadataKey { get; private set; }
    public ObservableCollection<string> Suggestions { get; }
    public ObservableCollection<string> AvailableValues { get; }

    [ObservableProperty]
    [property: MemberNotNullWhen(true, nameof(IsValid))]
    private string? _Key;
    [ObservableProperty]
    [property: MemberNotNullWhen(true, nameof(IsValid))]
    private string? _Value;
    partial void OnKeyChanged(string? value)
    {
        // MetadataKey becomes empty when no current category has this display name, including when
        // Key is set to null.
        MetadataKey = Provider.GetCurrentCategories().Where(x=>x.DisplayName == value).Select(x=>x.MetadataKey).FirstOrDefault() ?? string.Empty;
    }
    private INodeMetadataCategoriesProvider Provider { get; }
    /// <summary>
    /// Both Key and Value must be non-null and non-empty.
    /// </summary>
    public bool IsValid => !string.IsNullOrEmpty(Key) && !string.IsNullOrEmpty(Value);


}
