/*
 * Shows the metadata nested inside a node as the value to edit. The constructor loads an adjusted
 * copy as the current value, and GetValueToCommit adjusts another copy. The instance read from the
 * source is never edited directly.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Properties;

namespace INPUT.ViewModels.Settings;

/// <summary>
///     This is different from more every other node in that the metadata nested inside is
///     what should be shown to the user instead.
/// </summary>
public class NodeMetadataSetting
    : Setting
{
    public NodeMetadataSetting (PropertyInfo propertyInfo, object source, ILocalizer stringLocalizer, Lib.FileList.ITimeZoneProvider timeZoneProvider)
        : base(propertyInfo, source, stringLocalizer)
    {
        TimeZoneProvider = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));
        // When the property value is not Metadata, including null, the setting keeps the raw value
        // read by the base constructor.
        if (Value is not Lib.NodeData.Metadata value)
        {
            return;
        }

        // Edits go to the clone, not to the instance kept as the original value for revert and
        // change tracking.
        var entry = value.Clone();

        var created = entry.GetFileDateTime(timeZoneProvider.Current);
        // A null result leaves DateTime as it was cloned.
        if (created is not null)
        {
            entry.Set("DateTime", created.GetValueOrDefault());
        }

        // force skips SetProperty's equality check and validation but still raises a Value change.
        SetCurrentValue(entry, true);
    }

    private Lib.FileList.ITimeZoneProvider TimeZoneProvider
    {
        get;
    }

    protected override object? GetValueToCommit ()
    {
        if (Value is not Lib.NodeData.Metadata value)
        {
            return base.GetValueToCommit();
        }

        var entry = value.Clone();

        // The clone is returned unchanged unless DateTime is present with Utc kind and UtcOffset
        // is present. Only then is UtcOffset converted from the current time zone to UTC and
        // written back.
        DateTime? time = entry.Get<DateTime?>("DateTime");
        if (time is null)
        {
            return entry;
        }

        var time2 = time.GetValueOrDefault();
        if (time2.Kind != DateTimeKind.Utc)
        {
            return entry;
        }

        time = entry.Get<DateTime?>("UtcOffset");
        if (time is null)
        {
            return entry;
        }

        time2 = TimeZoneInfo.ConvertTimeToUtc(time.GetValueOrDefault(), TimeZoneProvider.Current);

        entry.Set("UtcOffset", time2);
        return entry;
    }
}
