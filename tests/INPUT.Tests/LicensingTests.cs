using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Common.Licensing;
using INPUT.Common.Utilities;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Licensing;
using Microsoft.Extensions.Logging.Abstractions;
using Portable.Licensing;

namespace INPUT.Tests;

/// <summary>
/// Every path here is a refusal: no key of the app's is made, and the only licences are signed
/// with a throwaway key that the service under test is not given.
/// </summary>
public sealed class LicensingTests : IDisposable
{
    private const string HardwareId = "test-hardware";
    private readonly string _Dir = Directory.CreateTempSubdirectory("licensing").FullName;
    private readonly ECDsa _Signer = ECDsa.Create(ECCurve.NamedCurves.nistP256);
    /// <summary>
    /// This is the public half of a second key pair that is thrown away. It can never verify
    /// _Signer's signatures, which is how Rejected is reached.
    /// </summary>
    private readonly string _OtherPublicKey;

    public LicensingTests()
    {
        // Only the exported public key is kept; the key pair itself is disposed at once.
        using var other = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        _OtherPublicKey = Convert.ToBase64String(other.ExportSubjectPublicKeyInfo());
    }

    public void Dispose()
    {
        _Signer.Dispose();
        // The delete is recursive because each test writes its own licence files into this folder.
        Directory.Delete(_Dir, true);
    }

    private sealed class Device : IDeviceInformation
    {
        public string GetHardwareId() => HardwareId;
    }

    internal sealed class NoDongle : IDongleService
    {
        public Task Initialize() => Task.CompletedTask;
        public string? DongleKey => null;
        public string? DonglePath => null;
        public bool NeedsActivation => false;
        public bool DongleInserted => false;
        public string? EncryptedDongleInfo => null;
        public LicenseData? GetDongleLicense() => null;
    }

    private sealed class Dialogs : IDialogService
    {
        public Task ShowMessageAsync(string title, string message) => Task.CompletedTask;
        public Task ShowErrorAsync(string title, string message, params string[] suggestions) => Task.CompletedTask;
    }

    /// <summary>
    /// A null public key stands for an app without its key attribute and gives NoPublicKey.
    /// </summary>
    private static ILicenseFileService Service(string? publicKey) =>
        new LicenseFileService(new Device(), NullLogger<LicenseFileService>.Instance, publicKey);

    /// <summary>
    /// The toggle gets no public key and no dongle, so it starts with no licence: NoLicenseFile,
    /// and every feature off.
    /// </summary>
    internal static FeatureToggle Toggle() =>
        new(new Dialogs(), new Localizer(), new Device(), Service(null), new NoDongle(), new StrongReferenceMessenger(), NullLogger<FeatureToggle>.Instance);

    /// <summary>A licence for this machine with every feature on, signed with the test's own key.</summary>
    private string WriteLicence(DateTime expiry, params (string Name, string Value)[] extraFeatures)
    {
        // The licence lists this machine's id and Crop. Extra features come last, so a test can
        // add flags such as DeactivatedHardware.
        var features = new XElement("ProductFeatures",
            new XElement("Feature", new XAttribute("name", nameof(LicenseFeature.LicensedHardwareIds)), HardwareId),
            new XElement("Feature", new XAttribute("name", nameof(LicenseFeature.Crop)), "true"),
            extraFeatures.Select(f => new XElement("Feature", new XAttribute("name", f.Name), f.Value)));
        // Expiration is written in UTC in the "r" (RFC 1123) form. The dongle attribute holds an
        // encrypted device id that differs from the one LicenceForAnotherDongleIsRefused passes.
        var xml = new XElement("License",
            new XElement("Id", Guid.NewGuid()),
            new XElement("Type", "Standard"),
            new XElement("Expiration", expiry.ToUniversalTime().ToString("r")),
            features,
            new XElement("LicenseAttributes", new XElement("Attribute", new XAttribute("name", LicenseFileService.KeyDongle), EncryptHelper.Encrypt(@"USBSTOR\DISK\1234567&0&OTHER1&0"))));
        // The signed bytes are the compact XML taken before the Signature element exists. Adding
        // the element first would sign over the signature itself.
        var signed = Encoding.UTF8.GetBytes(xml.ToString(SaveOptions.DisableFormatting));
        // ECDSA over SHA-256, with the signature DER-encoded and stored as base64.
        xml.Add(new XElement("Signature", Convert.ToBase64String(_Signer.SignData(signed, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence))));
        // Each call gets a fresh file name, so a test that writes several licences never
        // overwrites one.
        var path = Path.Combine(_Dir, Guid.NewGuid() + ".dat");
        File.WriteAllText(path, xml.ToString());
        return path;
    }

    [Fact]
    public void MissingOrUnreadableFilesAreRefusedAsUnknown()
    {
        var notALicence = Path.Combine(_Dir, "notes.dat");
        File.WriteAllText(notALicence, "this is not a licence");

        // A missing file and a file that is not a licence both give Unknown, not NoLicenseFile.
        Assert.Equal(LicenseResult.Unknown, Service(_OtherPublicKey).ValidateLicense(Path.Combine(_Dir, "missing.dat"), null).Result);
        var data = Service(_OtherPublicKey).ValidateLicense(notALicence, null);
        Assert.Equal(LicenseResult.Unknown, data.Result);
        Assert.False(data.Success);
    }

    [Fact]
    public void BadlySignedLicenceIsRejected()
    {
        var data = Service(_OtherPublicKey).ValidateLicense(WriteLicence(DateTime.UtcNow.AddYears(1)), null);

        Assert.Equal(LicenseResult.Rejected, data.Result);
        Assert.False(data.Success);
        // The path overload reports only a bool, and it is false for the same bad signature.
        Assert.False(Service(_OtherPublicKey).ValidateLicenseFromPath(WriteLicence(DateTime.UtcNow.AddYears(1))));
    }

    [Fact]
    public void ExpiryIsReportedBeforeTheSignature()
    {
        // This licence is also badly signed, yet Expired comes back, so expiry must be checked
        // first.
        Assert.Equal(LicenseResult.Expired, Service(_OtherPublicKey).ValidateLicense(WriteLicence(DateTime.UtcNow.AddDays(-1)), null).Result);
    }

    [Fact]
    public void WithoutThePublicKeyEveryLicenceIsRefused()
    {
        // The app's key comes from its assembly attribute; with none, nothing can be verified.
        Assert.Equal(LicenseResult.NoPublicKey, Service(null).ValidateLicense(WriteLicence(DateTime.UtcNow.AddYears(1)), null).Result);
    }

    [Fact]
    public void DeactivatedHardwareFlagIsRefusedBeforeTheSignature()
    {
        // This licence is still badly signed, so HardwareIdDeactivated can only come from a check
        // made before the signature.
        var path = WriteLicence(DateTime.UtcNow.AddYears(1), (nameof(LicenseFeature.DeactivatedHardware), "True"));

        Assert.Equal(LicenseResult.HardwareIdDeactivated, Service(_OtherPublicKey).ValidateLicense(path, null).Result);
    }

    [Fact]
    public void LicenceForAnotherDongleIsRefused()
    {
        // Loading the License object reaches the overload that also takes a dongle.
        var licence = License.Load(File.ReadAllText(WriteLicence(DateTime.UtcNow.AddYears(1))));
        // This device id is not the one encrypted into the licence's dongle attribute.
        var dongle = new UsbDongleInfo("Model", @"USBSTOR\DISK\7654321&0&MINE22&0", @"\\.\PHYSICALDRIVE2", "Caption", "E:");

        var data = Service(_OtherPublicKey).ValidateLicense(licence, dongle);

        Assert.Equal(LicenseResult.InvalidDongle, data.Result);
        // A licence whose dongle does not match is never marked as a dongle licence.
        Assert.False(data.IsDongleLicense);
    }

    [Fact]
    public void WithoutALicenceEveryFeatureIsOffAndTheAppIsLite()
    {
        var toggle = Toggle();

        Assert.False(toggle.AllowRun());
        Assert.Equal(LicenseResult.NoLicenseFile, ((IFeatureToggle)toggle).GetCurrentInfo().Result);
        Assert.All(new[] { LicenseFeature.Crop, LicenseFeature.Fps, LicenseFeature.Reconstructions, LicenseFeature.NarrativeReport, LicenseFeature.EvidencePublish },
            f => Assert.False(toggle.IsFeatureEnabled(f)));
        Assert.True(toggle.IsLiteVersion());
        Assert.Null(toggle.GetAttribute(LicenseAttribute.LicenseCode));
    }

    [Fact]
    public void SignInWhoseSessionListsNoFeatureEnablesNothing()
    {
        var toggle = Toggle();
        // FeatureFlags.None: the result becomes UniversalLogin, yet the session grants nothing, so
        // AllowRun stays false.
        toggle.WithUniversalLogin(new AuthResult(Guid.NewGuid(), "Agency", Guid.NewGuid(), FeatureFlags.None, UserScopes.None));

        Assert.False(toggle.AllowRun());
        Assert.Equal(LicenseResult.UniversalLogin, ((IFeatureToggle)toggle).GetCurrentInfo().Result);
        Assert.All(new[] { LicenseFeature.Crop, LicenseFeature.Fps, LicenseFeature.Reconstructions, LicenseFeature.FrameAnalysis, LicenseFeature.EvidencePublish },
            f => Assert.False(toggle.IsFeatureEnabled(f)));
        Assert.True(toggle.IsLiteVersion());
    }
}
