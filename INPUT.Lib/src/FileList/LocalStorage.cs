/*
 * Holds the working directory setting under SectionKey. It is required and defaults to a subfolder
 * of the system temp path.
 */
using System.ComponentModel.DataAnnotations;

namespace INPUT.Lib.FileList;
public class LocalStorage {
    [Required]
    public string WorkingDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "Example-Investigate");

    public const string SectionKey = "LocalStorage";
}
