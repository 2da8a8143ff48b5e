/*
 * Deletes the files and directories given to the constructor, together with everything registered
 * on the context through AddCleanup. Each delete that throws IOException is ignored, and the step
 * ends in Success either way. The extension class keeps the registered items in context data under
 * a key that is generated once per process.
 */
namespace INPUT.Lib.Execution.Steps
{
    public class CleanupStep : ExecutionStep
    {
        public CleanupStep() : this(Array.Empty<FileSystemInfo>())
        {

        }

        public CleanupStep(params FileSystemInfo[] items)
        {
            Items = items;
            Mode = ExecutionMode.Always;
        }

        public FileSystemInfo[] Items { get; }

        protected override Task ExecuteImpl(ExecutionContext context)
        {
            var items = Items.Concat(context.GetFileSystemCleanup());

            foreach (var item in items)
            {
                // Refresh drops any attributes cached when the object was created before the
                // delete runs.
                item.Refresh();

                try
                {
                    switch (item)
                    {
                        case FileInfo file:
                            file.Delete();
                            break;
                        case DirectoryInfo dir:
                            // The recursive flag removes the directory's contents as well.
                            dir.Delete(true);
                            break;
                    }
                }
                catch (IOException)
                {
                    // this is a cleanup op, we don't really care if we fail
                }


            }

            // Success is set even if some deletes failed.
            State = ExecutionState.Success;

            return Task.CompletedTask;
        }
    }

    internal static class CleanupStepExtensions
    {
        /// <summary>
        /// The key is a random GUID, so no other context data entry can use the same key.
        /// </summary>
        private static string CleanupStepContextKey { get; } = Guid.NewGuid().ToString();

        public static void AddCleanup(this IDataProvider context, params FileSystemInfo[] items)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(context);
            CommunityToolkit.Diagnostics.Guard.IsNotNull(items);

            foreach (var item in items)
            {
                // Each item is appended on its own under the one shared key.
                context.AppendData(CleanupStepContextKey, item);
            }
        }

        public static IEnumerable<FileSystemInfo> GetFileSystemCleanup(this IDataProvider context)
        {
            // If nothing was ever registered, an empty array is returned.
            return context.TryGetData<IEnumerable<FileSystemInfo>>(CleanupStepContextKey, out var value)
                ? value
                : Array.Empty<FileSystemInfo>();
        }
    }
}
