using System;

namespace INPUT.ViewModels.Settings;

/// <summary>
///     Indicates whether instructions on using a pad should be shown in the UI.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
internal class ShowPadHowToTextAttribute : Attribute;
