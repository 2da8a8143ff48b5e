using Norderio.Partner.Api.Client.Eforms.Api;
using Norderio.Partner.Api.Client.Eforms.Model;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>The Eforms API class over an HttpClient against the partner service stand-in.</summary>
public sealed class EformsApiTests(PartnerServiceFixture service) : IClassFixture<PartnerServiceFixture>, IDisposable
{
    private readonly HttpClient _Http = new();

    private Configuration Configuration => service.ClientConfiguration();

    public void Dispose() => _Http.Dispose();

    [Fact]
    public async Task ListTemplatesAndCompletedFormsThenGetOne()
    {
        Guid partnerId = Guid.NewGuid(), evidenceId = Guid.NewGuid();
        var template = new EformTemplateRecord(Guid.NewGuid(), partnerId, "Use of force");
        service.Store.EformTemplates[template.Id] = template;
        // The field names map to FieldType.Header and FieldType.TextInput; the picture bytes must
        // come back as stored.
        var form = new CompletedFormRecord(Guid.NewGuid(), partnerId, evidenceId, template.Id, ["header", "textInput"], [37, 80, 68, 70], "application/pdf");
        service.Store.CompletedForms[form.Id] = form;
        // A copy under another evidence id must not appear in this evidence's list.
        service.Store.CompletedForms[Guid.NewGuid()] = form with { EvidenceId = Guid.NewGuid() };
        var discover = new DiscoverApi(_Http, Configuration);

        var templates = await discover.ListTemplatesAsync(partnerId);
        var forms = await discover.ListCompletedFormsAsync(partnerId, evidenceId);
        var completed = await discover.GetCompletedFormAsync(partnerId, form.Id, evidenceId);

        Assert.Equal((template.Id, "Use of force"), (Assert.Single(templates.Templates).TemplateId, templates.Templates[0].TemplateName));
        var listed = Assert.Single(forms.CompletedForms);
        Assert.Equal((form.Id, "Use of force"), (listed.CompletedFormId, listed.TemplateName));
        Assert.Equal([FieldType.Header, FieldType.TextInput], listed.Fields.Select(f => f.FieldType!.Value));
        Assert.Equal("application/pdf", completed.Picture.ContentType);
        Assert.Equal(form.Picture, completed.Picture.GetFileDataByteArray());
    }
}
