using System;
using System.Collections.Generic;
using System.IO;
using INPUT.Authentication;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Services;
using INPUT.Licensing;
using System.Threading.Tasks;
using INPUT.Lib.Common.Licensing;

namespace INPUT.Interfaces;

/// <summary>
/// A service used to toggle license-specific application features
/// </summary>
public interface IFeatureToggle
{
	/// <summary>
	/// Applies the result of a universal login to the licence state used by the checks below.
	/// </summary>
	void WithUniversalLogin(AuthResult authResult);

	/// <summary>
	/// Check whether the user has the license to use the given feature
	/// </summary>
	/// <param name="licenseFeature">The feature to check against</param>
	bool IsFeatureEnabled(LicenseFeature licenseFeature);

	string GetAttribute(LicenseAttribute licenseAttribute);

	bool AllowRun();

    /// <summary>
    /// Gets a collection of license file names in the input data directory
    /// </summary>
    IEnumerable<string> GetLicenseFiles() => Directory.EnumerateFiles(PathManager.InputCommonAppDataPath,
							   "*.*",
							   SearchOption.TopDirectoryOnly);

	/// <summary>
	/// existingLicensePath is optional; null means no earlier licence path is given.
	/// </summary>
	void ImportLicenseFile(FileInfo licenseFile, string existingLicensePath = null);

	Task ShowUnlicensedFeatureMessage(LicenseFeature feature);

	bool IsLiteVersion();

	LicenseData GetCurrentInfo();

	DateTime GetLicenseExpiration();

	string GetLicenseDiagnosticInformation();

	string GetLicenseCodeOrAgencyName();
}
