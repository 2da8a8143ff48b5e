namespace INPUT.Services
{
    /// <summary>
    /// The settings needed for the <see cref="ProjectSaveService"/> to work.
    /// </summary>
    public class ProjectSaveServiceSettings
    {
        /// <summary>
        /// Configuration section name these settings bind from.
        /// </summary>
        public const string SectionKey = "ProjectSave";

        /// <summary>
        /// Null until an automatic save records a file name.
        /// </summary>
        public string LastAutoSaveProjectFileName { get; set; }
    }
}
