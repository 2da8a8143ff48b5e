/*
 * Lists each removable drive and the file names in its root, then follows WMI relations to the
 * drive's Win32_DiskDrive and Win32_IdentityInfo objects and logs their properties. All output
 * goes into the builder passed by the caller, with indentation grouping each drive's details.
 * Status ends as Success only if some identity record was found while the current drive had root
 * files.
 */
using System.IO;
using System.Linq;
using System.Management;
using INPUT.Lib.Extensions;



namespace INPUT.Diagnostics;

/// <summary>
/// Represents a diagnostic check that inspects currently attached removable drives and reports their file and storage information.
/// </summary>
public class RemovableDrivesDiagnostics : BaseDiagnostic
{
    public override string Name => "Removable Drives";

    public RemovableDrivesDiagnostics()
    {
        
    }

    public override async Task Run(IndentedStringBuilder logMessage)
    {
        // Returns control to the caller before the synchronous drive and WMI work starts.
        await Task.Yield();

        var drives = DriveInfo.GetDrives()
                              .Where(x => x.DriveType == DriveType.Removable)
                              .ToList();

        logMessage.AppendLine($"Found {drives.Count} removable drive(s)");

        // Set once and never cleared, so one qualifying drive is enough for Success.
        bool passed = false;
        bool hasFiles = false;

        foreach (var drive in drives)
        {
            logMessage.AppendLine($"Drive: {drive.Name}");
            logMessage.IncrementIndent();

            // An exception for one drive is logged and the loop moves on to the next drive.
            try
            {
                var files = Directory.EnumerateFiles(
                        drive.RootDirectory.FullName,
                        "*",
                        SearchOption.TopDirectoryOnly)
                    .ToList();

                // Reassigned for each drive, so it reflects the drive whose identity records are
                // being enumerated.
                hasFiles = files.Any();

                logMessage.AppendLine("Files in root:");
                logMessage.IncrementIndent();

                if (files.Count > 0)
                {
                    foreach (var file in files)
                        logMessage.AppendLine(Path.GetFileName(file));
                }
                else
                {
                    logMessage.AppendLine("No files in root directory");
                }

                logMessage.DecrementIndent();


                // For example, a root named "E:\" is trimmed to "E:", which gives the path
                // \\.\E:#0.
                var diskKey = $@"\\.\{drive.RootDirectory.Name.Trim('\\')}#0";

                using var query = new ManagementObject(diskKey);

                foreach (var device in query.GetRelated("Win32_DiskDrive").OfType<ManagementObject>())
                {
                    foreach (var info in device.GetRelated("Win32_IdentityInfo"))
                    {
                        logMessage.AppendLine($"Access State: {info["DrvAccessState"]}")
                                  .Append($"Media Form Factor: ")
                                  .AppendLine($"{info["MediaFormFactor"]}")
                                  .Append($"Media Type: ")
                                  .AppendLine($"{info["MediaType"]}")
                                  .AppendLine($"Device: {info["Device"]}");


                        // The indent lasts until the end of this iteration, so only the full
                        // property dump is nested.
                        using var _ = logMessage.Indent();

                        foreach (var property in info.Properties)
                            logMessage.AppendLine($"{property.Name}: {property.Value}");

                        if (hasFiles)
                            passed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                logMessage.AppendLines(ex.ToString(), false);
            }

            logMessage.DecrementIndent();
        }

        // With no removable drives, or none that has both files and identity records, the check
        // fails.
        Status = passed ? DiagnosticsStatus.Success : DiagnosticsStatus.Failure;
    }

    
}
