// Stand-in for the Microsoft.WindowsAPICodePack.Shell package's common file dialogs (not served here): only the
// types and members the app uses. The dialogs show WPF's own open, save and folder dialogs.
using System.Collections.ObjectModel;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            // A lone "*" or "." entry becomes an empty extension, which ToFilterString shows as
            // "*.*".
            Extensions = new Collection<string>(extensionList.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(e => e.TrimStart('*', '.')).ToList());
        }

        public string DisplayName { get; set; }
        public Collection<string> Extensions { get; }

        internal string ToFilterString() => $"{DisplayName}|{string.Join(";", Extensions.Select(e => e.Length == 0 ? "*.*" : "*." + e))}";
    }

    public abstract class CommonFileDialog : IDisposable
    {
        public string? Title { get; set; }
        public string? DefaultExtension { get; set; }
        public string? InitialDirectory { get; set; }
        public string? DefaultFileName { get; set; }
        public bool RestoreDirectory { get; set; }
        public bool ShowHiddenItems { get; set; }
        public bool EnsureFileExists { get; set; }
        public Collection<CommonFileDialogFilter> Filters { get; } = new();
        public string FileName => FileNames.FirstOrDefault() ?? string.Empty;
        public IEnumerable<string> FileNames { get; protected set; } = Array.Empty<string>();

        public CommonFileDialogResult ShowDialog()
        {
            var ok = Show();
            return ok ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        protected abstract bool Show();

        protected void Apply(FileDialog dialog)
        {
            dialog.Title = Title ?? string.Empty;
            dialog.DefaultExt = DefaultExtension ?? string.Empty;
            dialog.InitialDirectory = InitialDirectory ?? string.Empty;
            dialog.FileName = DefaultFileName ?? string.Empty;
            dialog.RestoreDirectory = RestoreDirectory;
            dialog.ShowHiddenItems = ShowHiddenItems;
            dialog.Filter = string.Join("|", Filters.Select(f => f.ToFilterString()));
        }

        /// <summary>
        /// Does nothing in this stub, while the library's dialog releases its native shell dialog
        /// on Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool Multiselect { get; set; }
        public bool IsFolderPicker { get; set; }

        protected override bool Show()
        {
            if (IsFolderPicker)
            {
                var folder = new OpenFolderDialog
                {
                    Title = Title ?? string.Empty,
                    InitialDirectory = InitialDirectory ?? string.Empty,
                    Multiselect = Multiselect,
                    ShowHiddenItems = ShowHiddenItems
                };
                if (folder.ShowDialog() != true) return false;
                FileNames = folder.FolderNames;
                return true;
            }

            var dialog = new OpenFileDialog { Multiselect = Multiselect, CheckFileExists = EnsureFileExists };
            Apply(dialog);
            if (dialog.ShowDialog() != true) return false;
            FileNames = dialog.FileNames;
            return true;
        }
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        protected override bool Show()
        {
            var dialog = new SaveFileDialog();
            Apply(dialog);
            if (dialog.ShowDialog() != true) return false;
            FileNames = new[] { dialog.FileName };
            return true;
        }
    }
}
