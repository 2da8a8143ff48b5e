/*
 * Nullable boolean setting: Value is committed unchanged, and CommitValue skips conversion for
 * null.
 */
using System.Reflection;

using INPUT.Properties;

namespace INPUT.ViewModels.Settings;

public class NullableBooleanSetting
    : Setting
{
    public NullableBooleanSetting (PropertyInfo propertyInfo, object source, ILocalizer stringLocalizer)
        : base(propertyInfo, source, stringLocalizer)
    {
    }

    protected override object? GetValueToCommit () => Value;
}
