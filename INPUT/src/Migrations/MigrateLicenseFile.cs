using System.IO;
using System.Security.AccessControl;
using INPUT.Lib.Services;
using INPUT.Properties;
using INPUT.Services;

namespace INPUT.Migrations;

/// <summary>
/// License file is moved from user app data to common app data.
/// </summary>
internal class MigrateLicenseFile : IMigration<object>
{
    public int Version => 2;

    /// <summary>
    /// The item argument is not used. The file work runs on the thread pool so start-up is not
    /// blocked on disk I/O. Exceptions are not caught here, so they reach the caller.
    /// </summary>
    public async Task Run(object item)
    {
        var licenseFilePath = PathManager.InputCommonAppDataPath;
        await Task.Run(() => Run($"*{InputLibrary.LicenseFileExtension}", licenseFilePath)).ConfigureAwait(false);
    }

    private void Run(string wildcard, string licenseFilePath)
    {
        var files = Directory
                      .GetFiles(licenseFilePath, wildcard, SearchOption.TopDirectoryOnly);

        if (files.Length > 0)
            return;

        foreach (var old in Directory
                            .EnumerateFiles(PathManager.InputAceDocumentsDirectoryPath, wildcard, SearchOption.TopDirectoryOnly)
                            .ToList())
        {
            // Only the folder changes. The licence keeps its file name.
            var currentFilePath = Path.Combine(licenseFilePath, Path.GetFileName(old));

            // If the file already exists, skip it in case the app was restarted and we start another
            // migration while the first one was busy copying
            if (File.Exists(currentFilePath))
                continue;

            // Move the file from AppData\\Local to AppData
            File.Move(old, currentFilePath);

            // The existing access, owner and group sections are read first, so writing them back
            // keeps them. Only the read rule for everyone is added, which lets every user read the
            // licence.
            var currentFile = new FileSecurity(currentFilePath, AccessControlSections.Access | AccessControlSections.Owner | AccessControlSections.Group);
            currentFile.AddAccessRule(new FileSystemAccessRule(CommonResources.EveryOne,
                                                               FileSystemRights.ReadAndExecute,
                                                               AccessControlType.Allow));
            new FileInfo(currentFilePath).SetAccessControl(currentFile);
        }
    }
}
