using System.Diagnostics.CodeAnalysis;

using CommunityToolkit.Diagnostics;

using Portable.Licensing;

namespace INPUT.Licensing;
/// <summary>
/// Collection of everything found while validating a license file
/// </summary>
public class LicenseData
{
    /// <summary>
    /// Any result except Success is accepted here, and the license may be null, for example when
    /// the file could not be read.
    /// </summary>
    public static LicenseData CreateFailure(LicenseResult result, License? license,
        string? licensePath, string? hardwareId, string? dongleKey)
    {
        if (result == LicenseResult.Success)
            throw new ArgumentException("License can be null anytime EXCEPT when when result is not Success", nameof(result));
        return new LicenseData(hardwareId, result, license, licensePath, dongleKey);
    }

    public static LicenseData CreateSuccess(License license,
        string licensePath, string? hardwareId, string? dongleKey)
    {
        // A successful result must carry a license, a non-blank hardware id and a path; the Guard
        // calls throw otherwise.
        Guard.IsNotNull(license, "License should never be null when result is Success");
        Guard.IsNotNullOrWhiteSpace(hardwareId, "LicenseData.HardwareId should not be null or whitespace unless it is the LicenseDataPermissive instance");
        Guard.IsNotNull(licensePath, "LicenseData.LicensePath should not be null unless it is the LicenseDataPermissive instance");
        return new LicenseData(hardwareId, LicenseResult.Success, license, licensePath, dongleKey);
    }

    /// <summary>
    /// Carries no license, path or dongle, and its Success property is false because Result is
    /// UniversalLogin.
    /// </summary>
    public static LicenseData CreateUniversalAuthSuccess(string? hardwareId)
    {
        return new LicenseData(hardwareId, LicenseResult.UniversalLogin, null, null, null);
    }

    private LicenseData(string? hardwareId, LicenseResult result, License? license, string? licensePath, string? dongleKey)
    {
        Result = result;
        License = license;
        LicensePath = licensePath;
        HardwareId = hardwareId;
        DongleKey = dongleKey;
    }

    public LicenseResult Result { get; }
 
    /// <summary>
    /// issued license
    /// </summary>
    /// <remarks>
    /// The field itself will never be null unless the Result is not Success
    /// </remarks>
    public License? License { get; }
    
    /// <summary>
    /// The file path of the license that was used
    /// </summary>
    /// <remarks>Does not have to exist anymore</remarks>
    /// <remarks>Only when Result is Success, field will not be null</remarks>
    public string? LicensePath { get; }

    /// <summary>
    /// The dongle that was used to check the hardware id against or null if this is not a dongle license
    /// </summary>
    [MemberNotNullWhen(true, nameof(DongleKey))]
    public bool IsDongleLicense => !string.IsNullOrWhiteSpace(DongleKey);
    public string? DongleKey { get; }

    /// <summary>
    /// The licenses hardware id or null if this is not machine locked
    /// </summary>
    /// <remarks>Only when Result is Success, field will not be null</remarks>
    public string? HardwareId { get; }
    
    /// <summary>
    /// True only when both the result is Success and a license is present, which lets callers use
    /// License, HardwareId and LicensePath without null checks.
    /// </summary>
    [MemberNotNullWhen(true, nameof(License))]
    [MemberNotNullWhen(true, nameof(HardwareId))]
    [MemberNotNullWhen(true, nameof(LicensePath))]
    public bool Success => Result == LicenseResult.Success && License != null;
    
}
