/*
 * Extension methods that gate licensed behaviour. They read IFeatureToggle flags to decide whether
 * tabs and node types are available, remove stored license files unless a dongle license is
 * active, and match a license's encrypted dongle attribute against a USB dongle.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using INPUT.Common.Licensing;
using INPUT.Common.Utilities;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.ViewModels.VfrLightboard;

using NLog;

using Portable.Licensing;

namespace INPUT.Licensing;

public static class FeatureToggleMixins
{
    public static bool IsDongleLicense(this IFeatureToggle featureToggle) =>
        featureToggle.GetCurrentInfo().IsDongleLicense;
    
    public static void DeleteExistingLicenses(this IFeatureToggle featureToggle, string? deleteFromDirectory = null)
    {
        deleteFromDirectory ??= PathManager.InputCommonAppDataPath;
        var files = Directory.EnumerateFiles(deleteFromDirectory, "*.lic");
        // Files are listed before this check, but a dongle license keeps all of its license files
        // on disk.
        if (featureToggle.IsDongleLicense())
        {
            return;
        }
        foreach (var file in files)
        {
            // Each file is deleted separately; a failure is logged and the loop continues with the
            // next file.
            try
            {
                File.Delete(file);
                Logger.Debug("Successfully deleted license file " + file);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to delete license file " + file);
            }
        }
    }
    
    private static Logger Logger { get; } = LogManager.GetCurrentClassLogger();

    public static bool MatchesDongleId(this License license, UsbDongleInfo dongleInfo)
    {
        var dongleInLicense = license.AdditionalAttributes.Get(LicenseFileService.KeyDongle);
        var dongleKey = dongleInfo.Id;
        // The stored dongle id is decrypted and compared ordinally, so a difference in case alone
        // does not match.
        var valueToUse = EncryptHelper.Decrypt(dongleInLicense);
        if (string.Equals(valueToUse, dongleKey, StringComparison.Ordinal))
        {
            return true;
        }
        //Remove BUS# from usb identifier and match if that is a match
        var whitespace = new Regex("_BUS#.*$");
        // Fallback that strips everything from "_BUS#" to the end of both ids, so "X_BUS#2" and
        // "X_BUS#5" both become "X" and match.
        if (string.Equals(whitespace.Replace(valueToUse, ""), whitespace.Replace(dongleKey, ""), StringComparison.Ordinal))
            return true;
        return false;
    }

    public static bool IsTabEnabled(this IFeatureToggle featureToggle, Type tabType)
    {
        ArgumentNullException.ThrowIfNull(featureToggle, nameof(featureToggle));
        // The workflow and duplicate-detection tabs are on unless their Disable flag is set.
        if (tabType == typeof(WorkflowTabViewModel)) return featureToggle.IsFeatureEnabled(LicenseFeature.DisableProjectDetailView) == false;
        if (tabType == typeof(DuplicateFileDetectionToolViewModel)) return featureToggle.IsFeatureEnabled(LicenseFeature.DisableDuplicateFileDetection) == false;
        if (tabType == typeof(DocumentSetViewModel)) return featureToggle.IsFeatureEnabled(LicenseFeature.EnableDocumentSetMenu) == false;
        if (tabType == typeof(CameraMatchOverlayViewModel)) return featureToggle.IsFeatureEnabled(LicenseFeature.EnableCameraMatchOverlay);
        // Any other type is enabled, except VfrLightboardViewModel, which needs
        // EnableVfrLightBoard.
        return tabType != typeof(VfrLightboardViewModel) || featureToggle.IsFeatureEnabled(LicenseFeature.EnableVfrLightBoard);
    }
    
    public static bool IsNodeTypeEnabled(this IFeatureToggle feature, Type nodeType)
    {
        // A node type without NodeDescriptionAttribute is never enabled. Otherwise its Feature
        // flag decides, flipped when Invert is set.
        if (nodeType.GetCustomAttribute(typeof(NodeDescriptionAttribute)) is not NodeDescriptionAttribute nodeTypeAttribute)
            return false;
        var value = feature.IsFeatureEnabled(nodeTypeAttribute.Feature);
        if (nodeTypeAttribute.Invert)
            value = !value;
        return value;
    }
}
