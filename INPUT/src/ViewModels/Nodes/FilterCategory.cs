/*
 * Pairs a metadata category with the filter applied to it, and turns the pair into a predicate
 * over Metadata. A separate sentinel built through None carries only a localized display name.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes;

public class FilterCategory : ObservableObject
{
    private readonly string? _DisplayName;


    public FilterCategory(MetadataCategory category, ICategoryFilter filter)
    {
        Category = category
            ?? throw new ArgumentNullException(nameof(category));

        Filter = filter
            ?? throw new ArgumentNullException(nameof(filter));
    }

    /// <summary>
    /// Used only by None, so Category and Filter stay null here, which is why DisplayName and
    /// GetDelegate allow for null.
    /// </summary>
    private FilterCategory(string displayName)
    {
        _DisplayName = displayName;
    }


    public MetadataCategory Category { get; }

    public string? DisplayName => _DisplayName ?? Category?.DisplayName;

    public ICategoryFilter Filter { get; }


    /// <summary>
    /// Gives null for the None sentinel. Otherwise it gives a closure that passes
    /// Category.MetadataKey to Filter.IsMatch for each metadata item.
    /// </summary>
    public Func<Metadata, bool>? GetDelegate()
    {
        return Filter is not null && Category is not null ? (metadata) => Filter.IsMatch(metadata, Category.MetadataKey) : null;
    }

    /// <summary>
    /// Each read builds a new instance and looks up the localizer again, so two reads are never
    /// reference-equal.
    /// </summary>
    public static FilterCategory None => new(GetNoneDisplayName());

    private static string GetNoneDisplayName() => Locator.GetRequiredService<ILocalizer>().GetString(LocalizationKey.FileListFilter_NoneCategory_Text);
}
