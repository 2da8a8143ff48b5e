// Stand-in for the Portable.Licensing package (not served here): only the members INPUT uses.
using System.Security.Cryptography;

namespace Portable.Licensing.Validation;

public interface IValidationFailure
{
    string Message { get; set; }
    string HowToResolve { get; set; }
}

public class LicenseExpiredValidationFailure : IValidationFailure
{
    public string Message { get; set; } = "Licensing for this product has expired!";
    public string HowToResolve { get; set; } = "Your license is expired. Please contact your distributor/vendor to renew the license.";
}

public class InvalidSignatureValidationFailure : IValidationFailure
{
    public string Message { get; set; } = "License signature validation error!";
    public string HowToResolve { get; set; } = "The license signature and data does not match. This usually happens when a license file is corrupted or has been altered.";
}

public interface IStartValidationChain
{
    IValidationChain ExpirationDate();
    IValidationChain Signature(string publicKey);
}

public interface IAddAdditionalValidationChain
{
    IValidationChain ExpirationDate();
    IValidationChain Signature(string publicKey);
}

public interface IValidationChain
{
    IAddAdditionalValidationChain And();
    IEnumerable<IValidationFailure> AssertValidLicense();
}

/// <summary>Collects the checks asked for and reports every one that fails.</summary>
internal sealed class ValidationChainBuilder(License license) : IStartValidationChain, IAddAdditionalValidationChain, IValidationChain
{
    private readonly List<Func<License, IValidationFailure?>> _Checks = new();

    public IValidationChain ExpirationDate()
    {
        _Checks.Add(l => l.Expiration > DateTime.UtcNow ? null : new LicenseExpiredValidationFailure());
        return this;
    }

    public IValidationChain Signature(string publicKey)
    {
        _Checks.Add(l => VerifySignature(l, publicKey) ? null : new InvalidSignatureValidationFailure());
        return this;
    }

    public IAddAdditionalValidationChain And() => this;

    public IEnumerable<IValidationFailure> AssertValidLicense()
    {
        foreach (var check in _Checks)
        {
            if (check(license) is { } failure)
            {
                yield return failure;
            }
        }
    }

    /// <summary>
    /// The public key is base64 DER SubjectPublicKeyInfo; the signature is base64 DER ECDSA over
    /// SHA-256 of the licence without its Signature element. Any unreadable part fails.
    /// </summary>
    private static bool VerifySignature(License l, string publicKey)
    {
        try
        {
            if (string.IsNullOrEmpty(l.Signature) || string.IsNullOrEmpty(publicKey))
            {
                return false;
            }
            using var ecdsa = ECDsa.Create();
            ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
            return ecdsa.VerifyData(l.GetSignedData(), Convert.FromBase64String(l.Signature),
                HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);
        }
        catch (Exception e) when (e is FormatException or CryptographicException)
        {
            return false;
        }
    }
}
