using INPUT.Lib.Cellebrite;

namespace INPUT.Models;

/// <summary>
/// FilePath is non-nullable but has no initializer, so it stays null until it is set.
/// </summary>
internal class UfdrData
{
    /// <summary>
    ///     Gets or sets the full pathname of the file.
    /// </summary>
    /// <value>
    ///     The full pathname of the file.
    /// </value>
    public string FilePath { get; set; }

    /// <summary>
    ///     Gets or sets the imported file tag.
    /// </summary>
    /// <value>
    ///     The imported file tag.
    /// </value>
    public UfdrFileType FileTag { get; set; }
}
