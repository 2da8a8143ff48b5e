/*
 * Copies the property's list into the observable Items for reordering. On commit it builds a new
 * list of the value's runtime type from Items, so the original list object is not changed.
 */
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace INPUT.ViewModels.Settings;

public sealed class ReorderableListSetting
    : Setting
{
    public IList<object?> Items
    {
        get;
    } = new BindingList<object?>();

    public string? DisplayMemberPath
    {
        get;
    }

    public ReorderableListSetting (PropertyInfo propertyInfo, object source, INPUT.Properties.ILocalizer stringLocalizer)
        : base(propertyInfo, source, stringLocalizer)
    {
        var attribute = propertyInfo.GetCustomAttribute<ReorderableListAttribute>();
        DisplayMemberPath = attribute is not null ? attribute.DisplayMemberPath : null;

        // A null value gives empty Items, and a value that is not an IList throws
        // InvalidCastException.
        var enumerable = (IList?)Value ?? Array.Empty<object>();

        foreach (object item in enumerable)
        {
            Items.Add(item);
        }
    }

    /// <inheritdoc />
    protected override object? GetValueToCommit ()
    {
        // A null source value commits null.
        if (Value is null)
        {
            return null;
        }

        // Requires the runtime list type to have a parameterless constructor.
        var list = (IList?)Activator.CreateInstance(Value.GetType());

        foreach (object? item in Items)
        {
            list?.Add(item);
        }

        return list;
    }
}
