namespace INPUT.Common.Models;

/// <summary>
/// Outcome of an activation; Unknown (also what an empty reply reads as) is not a success.
/// </summary>
public enum TrialLicenseResult
{
    Unknown,
    Success,
    Failed,
}

public class LicenseActivationRequest
{
    public string? ActivationCode { get; set; }
    public string? HardwareId { get; set; }
}

public class LicenseActivationResponse
{
    public TrialLicenseResult TrialLicenseResult { get; set; }
    public string? Message { get; set; }
}

public record DongleActivationRequest(string OrderNumber, string DongleData);
