/*
 * Makes sure a hardware identifier file holding a GUID exists in the common application data
 * folder, doing the work on a thread-pool task. A file that already holds a parseable GUID is left
 * untouched. Otherwise the value of the same name under a current-user registry key is copied into
 * the file, and a new GUID is written when that value is missing or is not a GUID.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using INPUT.Lib.Services;
using INPUT.Services;
using Microsoft.Win32;

namespace INPUT.Migrations;

internal class MigrateHardwareId : IMigration<object>
{
    public const string HardwareIdName = "80BB3642C82F4411A24A4FEE21063605";

    public int Version => 1;

    public Task Run(object item)
    {
        return Task.Run(() =>
                        {
                            var hardwareIdPathname = Path.Combine(PathManager.InputCommonAppDataPath, HardwareIdName);
                            // Returning here means later runs never replace an identifier that is
                            // already valid.
                            if (File.Exists(hardwareIdPathname)
                             && Guid.TryParse(File.ReadAllText(hardwareIdPathname), out _)) return;

                            using var registryKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Norderio Enterprise");
                            if (registryKey is not null
                             && Guid.TryParse(registryKey.GetValue(HardwareIdName) as string, out var hardwareId))
                            {
                                File.WriteAllText(hardwareIdPathname, hardwareId.ToString());
                            }
                            else
                            {
                                hardwareId = Guid.NewGuid();
                                File.WriteAllText(hardwareIdPathname, hardwareId.ToString());
                            }
                        });
    }
}
