// Stand-in for the partner evidence service's eForms: a partner's templates, the completed forms of an
// evidence item, and one completed form with its picture. Forms are completed on devices, so tests put
// them into the store. Not the real server.
using System.Collections.Concurrent;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapEforms(WebApplication app, Store store)
    {
        app.MapGet("/discover/v1/partners/{partnerId:guid}/templates", (Guid partnerId) =>
            Results.Json(new
            {
                templates = store.EformTemplates.Values.Where(t => t.PartnerId == partnerId)
                    .Select(t => new { templateId = t.Id, templateName = t.Name }).ToList()
            }));

        app.MapGet("/discover/v1/partners/{partnerId:guid}/completed-forms", (Guid partnerId, Guid evidenceId) =>
            Results.Json(new
            {
                completedForms = store.CompletedForms.Values.Where(f => f.PartnerId == partnerId && f.EvidenceId == evidenceId)
                    .Select(f => new
                    {
                        completedFormId = f.Id,
                        templateId = f.TemplateId,
                        templateName = store.EformTemplates.TryGetValue(f.TemplateId, out var t) ? t.Name : null,
                        fields = f.FieldTypes.Select(type => new { fieldType = type }).ToList()
                    }).ToList()
            }));

        app.MapGet("/discover/v1/agenc/{agencyId:guid}/completed-forms/{formId:guid}/{evidenceId:guid}", (Guid agencyId, Guid formId, Guid evidenceId) =>
            store.CompletedForms.TryGetValue(formId, out var f) && f.PartnerId == agencyId && f.EvidenceId == evidenceId
                ? Results.Json(new
                {
                    picture = f.Picture is null ? null : new { contentType = f.PictureContentType, fileData = Convert.ToBase64String(f.Picture) },
                    evidenceMetadata = new { evidenceId = f.EvidenceId }
                })
                : Results.NotFound());
    }
}

public sealed record EformTemplateRecord(Guid Id, Guid PartnerId, string Name);

/// <summary>A completed form; FieldTypes holds each field's kind ("header", "text", "textInput", "dateSignature").</summary>
public sealed record CompletedFormRecord(Guid Id, Guid PartnerId, Guid EvidenceId, Guid TemplateId, IReadOnlyList<string> FieldTypes, byte[]? Picture = null, string? PictureContentType = null);

public sealed partial class Store
{
    /// <summary>The eForm templates, by template id.</summary>
    public ConcurrentDictionary<Guid, EformTemplateRecord> EformTemplates { get; } = new();

    /// <summary>The completed forms, by form id.</summary>
    public ConcurrentDictionary<Guid, CompletedFormRecord> CompletedForms { get; } = new();
}
