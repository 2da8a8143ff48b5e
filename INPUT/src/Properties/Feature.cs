/*
 * Lists features; Default is zero, so an uninitialized value reads as Default.
 */
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Properties;

public enum Feature
{
    Default,

    AllowDevelopmentTelemetry,
    CaseFiles,
    CreateCourtPackage,
    EvidenceHydration,
    RequireFullApp,
    UploadProjects,
    UploadToEcom,
}
