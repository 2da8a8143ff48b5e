using System.ComponentModel.DataAnnotations;

namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// A type that defines argument values
/// </summary>
/// <remarks>
/// Unlike other types that represent objects in the database,
/// this is not a full object. This means that it is only required to
/// contain the object's name and description,
/// and they are not required to implement <see cref="IEntity"/>
/// </remarks>
public interface IFfmpegArgumentValue
{
    /// <summary>
    /// The value of the object to use as an FFmpeg argument
    /// </summary>
    /// <remarks>
    /// This may contain <c>{EXTENSION}</c> and/or <c>{FILENAME}</c> tokens,
    /// and/or <c>{EXTENSION|NEWEXTENSION}</c>,<c>{EXTENSION|NEWEXTENSION}</c>, or <c>{FULLNAME}</c>
    /// tokens, which will be replaces by the relevant
    /// file information or converted extensions when an argument is generated
    /// </remarks>
    [Key]
    string Value
    {
        // Value is the key, so no two argument values may share it.
        get;
        set;
    }

    /// <summary>
    /// A description of what the argument does
    /// </summary>
    string Description
    {
        get;
        set;
    }
}
