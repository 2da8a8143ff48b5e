/*
 * Provides an extension method that empties a directory but keeps the directory itself. Files go
 * first, then subdirectories are removed recursively. Any item that fails to delete is skipped
 * silently so the rest are still attempted.
 */
using INPUT.Lib.Utilities;
using System;
using System.IO;

namespace INPUT.ViewModels
{
    public static class DirectoryMixins
    {
        /// <summary>
        /// Deletes the contents of a <see cref="DirectoryInfo"/>.
        /// </summary>
        /// <param name="directory">The <see cref="DirectoryInfo"/> to delete the contents of.</param>
        public static void DeleteContents(this DirectoryInfo directory)
        {
            // Only a null argument is rejected here; errors raised while enumerating the directory
            // are not caught.
            ArgumentNullException.ThrowIfNull(directory);

            foreach (FileInfo file in directory.EnumerateFiles())
            {
                try
                {
                    file.Delete();
                }
                catch
                {
                }
            }

            foreach (DirectoryInfo subDirectory in directory.EnumerateDirectories())
            {
                try
                {
                    subDirectory.Delete(recursive: true);
                }
                catch
                {
                }
            }
        }
    }
}
