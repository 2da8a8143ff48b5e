using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using INPUT.ViewModels.Nodes;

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
}
