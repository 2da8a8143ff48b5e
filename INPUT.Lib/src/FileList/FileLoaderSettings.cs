namespace INPUT.Lib.FileList
{
    public record FileLoaderSettings
    {
        /// <summary>
        /// Shared instance; safe to hand out because init-only properties cannot change after
        /// construction.
        /// </summary>
        public static FileLoaderSettings Default { get; } = new();

        ///<summary>
        /// Forces the FileLoader (see <see cref="FileDataProvider"/>) to be used, even if the file type is supported without it.
        ///</summary>
        public bool ForceFileLoaderPipeline { get; init; } = true;

        /// <summary>
        /// Defaults to false, so AAC detections are not loosened unless a caller opts in.
        /// </summary>
        public bool AllowAacFalsePositives { get; init; } = false;
    }
}
