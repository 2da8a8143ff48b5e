using INPUT.Lib.Properties;
using System.Collections.Generic;

namespace INPUT.Lib.Execution;

/// <summary>
/// One reported problem with a localization key, optional text and suggested solutions.
/// </summary>
public record ExecutionError(LocalizationKey LocKey, string? Title, string? Description, IReadOnlyList<string> SuggestedSolutions) : IExecutionError
{
    /// <summary>
    /// The title is the localized text of the key.
    /// </summary>
    public ExecutionError(LocalizationKey locKey, string? description, ILocalizer localizer, params string[] suggestedSolutions)
        : this(locKey, localizer.GetString(locKey), description, suggestedSolutions)
    {
    }
}
