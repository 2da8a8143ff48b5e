/*
 * Keeps the file shown by a spreadsheet view as a generated observable File property, and the
 * generated OpenExternalCommand passes that file's full path to the injected process manager to
 * start it.
 */
using System.IO;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Lib.Services;

namespace INPUT.ViewModels.Interrogate
{

    public partial class SpreadsheetViewModel : ObservableRecipient
    {
        private IProcessManager ProcessManager { get; }

        [ObservableProperty]
        private FileInfo _File;

        public SpreadsheetViewModel(IMessenger messenger, IProcessManager processManager) : base(messenger)
        {
            ProcessManager = processManager;
        }

        [RelayCommand]
        private void OpenExternal()
        {
            var file = File;
            // Returns silently when no file is set or it is missing on disk, so no process is
            // started.
            if (file == null || !file.Exists)
            {
                return;
            }

            var path = file.FullName;
            if (!string.IsNullOrWhiteSpace(path))
            {
                ProcessManager.StartProcess(path);
            }
        }
    }
}
