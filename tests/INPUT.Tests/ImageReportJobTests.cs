using INPUT.Models;
using INPUT.Pdf.ImageReports;
using INPUT.Pdf.ImageReports.Metadata;
using Microsoft.Extensions.Logging.Abstractions;
using PdfSharp.Fonts;
using PdfSharp.Pdf.IO;
using SkiaSharp;

namespace INPUT.Tests;

/// <summary>The PDF image report: a contents page under the header and logo, one page per image, and each item's chosen metadata kept in the PDF.</summary>
public class ImageReportJobTests
{
    private sealed class Item(string name, string camera) : ImageReportItemBase(Meta(camera))
    {
        private static Lib.NodeData.Metadata Meta(string camera)
        {
            var metadata = new Lib.NodeData.Metadata();
            metadata.Set("Camera", camera);
            metadata.Set("Other", "x");
            return metadata;
        }

        public override string EmbeddedFileName => name;
        public override Task<string> GetEmbeddedItemPathAsync() => Task.FromResult<string>(null!);
        public override Task<ReadOnlyMemory<byte>> GetImageDataAsync()
        {
            using var bitmap = new SKBitmap(64, 32);
            bitmap.Erase(SKColors.Red);
            return Task.FromResult<ReadOnlyMemory<byte>>(bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
        }
    }

    // The app runs on Windows, where PDFsharp finds Arial; here every family is drawn with a TrueType font of the machine.
    private sealed class Fonts : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new("any");
        public byte[] GetFont(string faceName) => File.ReadAllBytes(Directory.EnumerateFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories).Order().First());
    }

    [Fact]
    public async Task ReportHasContentsAndImagePagesWithMetadata()
    {
        GlobalFontSettings.FontResolver ??= new Fonts();
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        var generator = new ImageReportGenerator(NullLogger<ImageReportGenerator>.Instance, () => new ImageReport(NullLogger<ImageReport>.Instance));
        // As ImageReportService asks for it: the report header with the case and the logo image, encoded as BMP.
        using var logo = new MemoryStream();
        Properties.Images.NorderioInvestigateLogo.Save(logo, System.Drawing.Imaging.ImageFormat.Bmp);
        var options = new ImageReportOptions
        {
            IncludeTableOfContents = true, PageNumberHeader = "Page", MetadataCategories = [new MetadataCategory("Camera")],
            IncludeReportHeader = true, CaseInfo = new CaseInfo { CaseName = "Case", CreatedBy = "Examiner" }, LogoBytes = logo.ToArray()
        };
        var progress = new List<int>();

        await generator.GenerateReport(new ImageReportRequest([new Item("a.png", "A"), new Item("b.png", "B")], options, file), new SyncProgress(progress));

        using var pdf = PdfReader.Open(file, PdfDocumentOpenMode.Import);
        Assert.Equal(3, pdf.PageCount);
        Assert.NotNull(pdf.Pages[0].Resources.Elements.GetDictionary("/XObject"));
        // The header it asks for: the case and its creator on the contents page.
        var contents = System.Text.Encoding.Latin1.GetString(pdf.Pages[0].Contents.CreateSingleContent().Stream.UnfilteredValue);
        Assert.Contains("(Case) Tj", contents);
        Assert.Contains("(Examiner) Tj", contents);
        var metadata = new ImageReportPdfMetadata(pdf);
        Assert.Equal("B", metadata.GetMetadataForEmbeddedFile("b.png")!.Get<object>("Camera")?.ToString());
        Assert.False(metadata.GetMetadataForEmbeddedFile("a.png")!.ContainsKey("Other"));
        Assert.Equal([50, 100], progress);
        File.Delete(file);
    }

    private sealed class SyncProgress(List<int> values) : IProgress<int>
    {
        public void Report(int value) => values.Add(value);
    }
}
