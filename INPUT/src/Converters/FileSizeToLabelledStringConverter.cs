/*
 * Formats a byte count as a short size string with units through the Windows StrFormatByteSize
 * function.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace INPUT.Converters
{
    public class FileSizeToLabelledStringConverter : MarkupValueConverter
    {
        /// <summary>
        /// Limits where Windows searches for Shlwapi.dll when loading it.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
        [DllImport("Shlwapi.dll", EntryPoint = "StrFormatByteSize", CharSet = CharSet.Unicode)]
        private static extern long StrFormatByteSize(long fileSize, StringBuilder buffer, int bufferSize);

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed long is formatted, so an int or other numeric type gives an empty
            // string.
            if (value is not long fileSize)
                return "";

            return StrFormatByteSize(fileSize);
        }

        /// <summary>
        /// The public overload lets code outside bindings get the same text.
        /// </summary>
        public static string StrFormatByteSize(long fileSize)
        {
            // The capacity is passed as the buffer size, so the native call writes at most that
            // many characters.
            var sb = new StringBuilder(11);

            StrFormatByteSize(fileSize, sb, sb.Capacity);

            return sb.ToString();
        }
    }
}
