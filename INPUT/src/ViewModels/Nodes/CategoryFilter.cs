/*
 * A category filter tests a metadata entry under a key and can load its settings from another
 * filter. The string operator chooses between contains and starts-with matching, and each option
 * has a localized label.
 */
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes;

public interface ICategoryFilter
{
    bool IsMatch(Metadata metadata, string key);

    void LoadFrom(ICategoryFilter filter);
}

public enum StringFilterOperator
{
    [Localization(LocalizationKey.FileListFilter_StringFilter_Contains_Text)]
    Contains = 0,

    [Localization(LocalizationKey.FileListFilter_StringFilter_StartsWith_Text)]
    StartsWith = 1
}
