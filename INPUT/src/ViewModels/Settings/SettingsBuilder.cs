using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using INPUT.Lib.Settings;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.ViewModels.Settings;

/// <summary>
///     Creates setting objects from the properties of a source object.
/// </summary>
public static partial class SettingsBuilder
{
    /// <summary>
    ///     Returns a collection of <see cref="Setting" /> instances associated with the readable properties of the source
    ///     that are writable or decorated with <see cref="CalculatedPropertyAttribute" />, and that are not marked as
    ///     non-editable.
    /// </summary>
    /// <param name="source">The source object of the setting.</param>
    /// <param name="provider">The <see cref="IServiceProvider" /> to use to resolve the target of the setting.</param>
    public static IEnumerable<Setting> GetAllSettings(object source, IServiceProvider provider)
    {
        // Only public instance properties are scanned, and the GetProperty and SetProperty flags
        // are ignored by GetProperties. A property needs a getter plus either a setter or
        // CalculatedPropertyAttribute. One marked Editable(false) is dropped even when it has a
        // setter. GetSetting may return null for a property it cannot represent, and such
        // properties are left out, so an empty result is possible. The query is lazy: it re-reads
        // reflection on every enumeration.
        return source.GetType()
            .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy |
                           BindingFlags.GetProperty | BindingFlags.SetProperty)
            .Where(propInfo => propInfo.CanRead
                               && (propInfo.CanWrite || propInfo.GetCustomAttribute<CalculatedPropertyAttribute>() != null))
            .Where(propInfo =>
                propInfo.GetCustomAttribute<EditableAttribute>() is not { AllowEdit: false }
            )
            .Select(propInfo => new
            {
                propertyInfo = propInfo,
                setting = GetSetting(source, propInfo, provider)
            })
            .Where(a => a.setting != null)
            .Select(a => a.setting!);
    }

    /// <summary>
    ///     Makes the setting that edits one property, chosen by the property's type and attributes; null for a
    ///     property that carries no display name (localization or display attribute), which is no setting.
    /// </summary>
    private static Setting? GetSetting(object source, PropertyInfo propInfo, IServiceProvider provider)
    {
        if (propInfo.GetCustomAttribute<INPUT.Localization.LocalizationAttribute>() is null
            && propInfo.GetCustomAttribute<INPUT.Lib.Localization.LocalizationAttribute>() is null
            && propInfo.GetCustomAttribute<DisplayAttribute>() is null)
        {
            return null;
        }

        var localizer = provider.GetRequiredService<ILocalizer>();
        var type = propInfo.PropertyType;

        if (type == typeof(FfmpegSize))
            return new SizeSetting(propInfo, source, localizer);
        if (type == typeof(INPUT.Lib.Settings.Range))
            return new SlidingRangeSetting(propInfo, source, localizer);
        if (type == typeof(Lib.NodeData.Metadata))
            return new NodeMetadataSetting(propInfo, source, localizer, provider.GetRequiredService<Lib.FileList.ITimeZoneProvider>());
        if (propInfo.GetCustomAttribute<ReorderableListAttribute>() is not null)
            return new ReorderableListSetting(propInfo, source, localizer);
        if (propInfo.GetCustomAttribute<RangeAttribute>() is not null)
            return new RangeSetting(propInfo, source, localizer);
        if (type == typeof(bool?))
            return new NullableBooleanSetting(propInfo, source, localizer);

        return new TextSetting(propInfo, source, localizer);
    }
}
