using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;

namespace INPUT.Models;

/// <summary>
///     A simple argument whose value is an FFMpeg argument string
/// </summary>
internal class FfmpegArgumentValue(string description, string value) : IFfmpegArgumentValue
{
    /// <summary>
    ///     The FFMpeg argument
    /// </summary>
    [Key]
    public string Value { get; set; } = value;

    /// <summary>
    ///     The argument description (tooltip)
    /// </summary>
    public string? Description { get; set; } = description;

    /// <summary>
    ///     Collection of <see cref="IOption" />
    /// </summary>
    public virtual ICollection<IOption>? Arguments { get; set; }

    /// <summary>
    ///     Creates a new instance of <see cref="FfmpegArgumentValue" />
    /// </summary>
    /// <param name="value">The enum value</param>
    /// <returns>
    ///     An instance of <see cref="FfmpegArgumentValue" />
    /// </returns>
    public static FfmpegArgumentValue FromEnum(Enum value)
    {
        // The tooltip comes from the enum's description and the argument string from its value.
        return new FfmpegArgumentValue(value.GetDescription(), value.GetValue());
    }
}
