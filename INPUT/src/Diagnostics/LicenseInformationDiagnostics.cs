/*
 * Writes a licence report by first collecting matching files from the top folder of each removable
 * drive, then from a fixed subfolder of the machine-wide application data folder. For each file,
 * it logs the path followed by selected XML fields and the file's write time. Files are yielded
 * lazily, so each is found just as Run reaches it.
 */
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Diagnostics;

public class LicenseInformationDiagnostics : BaseDiagnostic {
	public override string Name { get; } = nameof(LicenseInformationDiagnostics);

	/// <summary>
	/// Lists every licence file found, each followed by what it holds.
	/// </summary>
	public override async Task Run(IndentedStringBuilder logMessage) {
		foreach (var licenseFile in GetLicenseFiles()) {
			logMessage.AppendLine($"LICENSE FILE: {licenseFile.FullName}");
			await ReadLicense(logMessage, licenseFile).ConfigureAwait(false);
		}
	}

	private static async Task ReadLicense(IndentedStringBuilder logMessage, FileInfo licenseFile) {
		try {
			await using var stream = licenseFile.OpenRead();
			var doc = await XDocument.LoadAsync(stream, LoadOptions.None, CancellationToken.None);

			// The null-conditional leaves a missing element's value blank, so a file without
			// /user/email logs "  EMAIL: " and reading continues.
			logMessage.AppendLine($"  NAME: {doc.XPathSelectElement("/user/name")?.Value}");
			logMessage.AppendLine($"  EMAIL: {doc.XPathSelectElement("/user/email")?.Value}");
			logMessage.AppendLine($"  ORGID: {doc.XPathSelectElement("/user/orgId")?.Value}");

			logMessage.AppendLine($"  SUBSCRIPTION_ID: {doc.XPathSelectElement("/user/subscription/@id")?.Value}");
			logMessage.AppendLine($"  SUBSCRIPTION_EFFECTIVE_DATE: {doc.XPathSelectElement("/user/subscription/effectiveDate")?.Value}");
			logMessage.AppendLine($"  SUBSCRIPTION_EXPIRATION_DATE: {doc.XPathSelectElement("/user/subscription/expirationDate")?.Value}");
			// This comes from the file's last write time in UTC, not from the XML.
			logMessage.AppendLine($"  CURRENT VERSION: {licenseFile.LastWriteTimeUtc:yyyy-MM-dd HH:mm:ss}");
		} catch (Exception e) {
			// A failed open or parse logs the exception text, keeps any lines already written and
			// moves on to the next file.
			logMessage.AppendLines(e.ToString(), false);
		}
	}

	private static IEnumerable<FileInfo> GetLicenseFiles() {
		var serialDrives = DriveInfo.GetDrives()
			.Where(x => x.DriveType == DriveType.Removable)
			.ToList();

		foreach (var file in serialDrives.SelectMany(static removableDrive => {
			try {
				// ToArray runs the enumeration inside the try, so a drive that can't be read
				// yields no files rather than ending the whole search.
				return Directory.EnumerateFiles(removableDrive.RootDirectory.FullName, Constants.Licensing.LicenseFilename, SearchOption.TopDirectoryOnly)
					.Select(static x => new FileInfo(x))
					.ToArray();
			} catch (Exception) {
				return Array.Empty<FileInfo>();
			}
		}))
			yield return file;

		var exeDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
		foreach (var file in Directory.EnumerateFiles(Path.Combine(exeDir, "Norderio"), Constants.Licensing.LicenseFilename, SearchOption.TopDirectoryOnly).Select(static x => new FileInfo(x)))
			yield return file;
	}
}
