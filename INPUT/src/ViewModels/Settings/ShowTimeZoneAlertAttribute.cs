using System;

namespace INPUT.ViewModels.Settings;

/// <summary>
///     Indicates whether an alert should be shown in the UI explaining the time zone.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
internal class ShowTimeZoneAlertAttribute : Attribute;
